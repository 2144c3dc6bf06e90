namespace com.telrania.dice.legends.model.config
{
	/// <summary>
	/// Keys of the network config's "social" object.
	/// </summary>
	public enum SocialVariables
	{
		FbAppUrl,
		OgBackendUrl
	}
}
