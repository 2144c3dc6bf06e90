namespace com.telrania.dice.legends.service.ftue
{
    /// <summary>
    /// Tutorials known by name; a value's name is the name the tutorial service keeps it under.
    /// </summary>
    public enum TutorialType
    {
        GameplayTutorial
    }
}
