namespace com.telrania.dice.legends.controller.social
{
    /// <summary>
    /// Context events dispatched when a social sign-in does not succeed; contexts bind commands to
    /// them.
    /// </summary>
    public enum LoginEvent
    {
        LoginFail,
        LoginCancel
    }
}
