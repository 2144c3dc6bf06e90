namespace com.telrania.dice.legends.model.config
{
	/// <summary>
	/// Keys of the network config's "variables" object.
	/// </summary>
	public enum ServerVariables
	{
		MaintenanceMode,
		LatestReleaseVersionClient,
		Zone,
		SfsDebug,
		UseBlueBox,
		BlueBoxPollingRate,
		ConnectionMaxLatency
	}
}
