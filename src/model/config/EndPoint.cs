/*
 * One server address read from JSON config, with its connection type taken from the "type" key.
 */
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.config
{
    public class EndPoint
    {
        [JsonProperty("type")]
        public NetworkConfig.ConnectionType ConnectionType { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }
    }
}
