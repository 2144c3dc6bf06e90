namespace com.telrania.dice.legends.model.dto
{
    /// <summary>
    /// Social network of an account as the services know it; DTOs carry it as its int value.
    /// NONE is a guest account.
    /// </summary>
    public enum SocialNetworkType
    {
        NONE,
        FACEBOOK
    }
}
