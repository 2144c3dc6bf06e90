namespace com.telrania.dice.legends.model.dto
{
	/// <summary>
	/// Game-server protocol version, sent as an int in BaseCommand.version.
	/// </summary>
	public enum VersionType
	{
		V1 = 1
	}
}
