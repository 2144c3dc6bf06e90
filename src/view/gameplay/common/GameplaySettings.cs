/*
 * Keys for gameplay settings covering tips and the farkle exit time.
 */
namespace com.telrania.dice.legends.view.gameplay.common
{
    public enum GameplaySettings
    {
        TipDelay,
        TipLevelThreshold,
        FarkleExitTime
    }
}
