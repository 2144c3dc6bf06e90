// Replacement for the SmartFox 2X client: connection settings passed to SmartFox.Connect.
namespace Sfs2X.Util
{
	public class ConfigData
	{
		public ConfigData()
		{
			Host = "127.0.0.1";
			Port = 9933;
			UdpHost = "127.0.0.1";
			UdpPort = 9933;
			HttpPort = 8080;
			HttpsPort = 8443;
			BlueBoxPollingRate = 750;
		}

		public string Host { get; set; }
		public int Port { get; set; }
		public string UdpHost { get; set; }
		public int UdpPort { get; set; }
		public string Zone { get; set; }
		public bool Debug { get; set; }
		public int HttpPort { get; set; }
		public int HttpsPort { get; set; }
		public bool UseBlueBox { get; set; }
		public int BlueBoxPollingRate { get; set; }
	}
}
