/*
 * Holds network settings deserialized with Newtonsoft.Json: server endpoints, service URLs, and
 * string-valued social and server variables that are converted to the requested type on read. A
 * missing variable yields default(T), such as 0, false or null. A missing service instead throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace com.telrania.dice.legends.model.config
{
    public class NetworkConfig : INetworkConfig
    {
        public EndPoint[] Sfs { get; set; }

        public Dictionary<Service, string> Services { get; set; }

        [JsonProperty("social")]
        public Dictionary<SocialVariables, string> SocialVariables { get; set; }

        [JsonProperty("variables")]
        public Dictionary<ServerVariables, string> ServerVariables { get; set; }

        public enum ConnectionType
        {
            Tcp, BlueBox, WebSocket
        }

        public IEnumerable<EndPoint> GetSfsEndPoints(ConnectionType connectionType)
        {
            // Where runs lazily, so Sfs is filtered when the result is enumerated; no match gives
            // an empty sequence.
            return Sfs.Where(e => e.ConnectionType == connectionType);
        }

        public T GetSocialVariable<T>(SocialVariables variable)
        {
            string value;
            return SocialVariables.TryGetValue(variable, out value) ? ParseVariable<T>(value) : default(T);
        }

        public string GetServiceEndPoint(Service service)
        {
            string endPoint;
            if (Services.TryGetValue(service, out endPoint))
            {
                return endPoint;
            }

            throw new NotSupportedException(string.Format("Service: {0}", service));
        }

        public T GetServerVariable<T>(ServerVariables variable)
        {
            string value;
            return ServerVariables.TryGetValue(variable, out value) ? ParseVariable<T>(value) : default(T);
        }

        /// <summary>
        /// Float and double text is parsed with the invariant culture, so for example "1.5"
        /// reads the same where the comma is the decimal separator.
        /// </summary>
        private static T ParseVariable<T>(string value)
        {
            // Types are matched exactly, so int? or an enum throws NotSupportedException, and
            // malformed text throws from the Parse call. int and long are parsed with the current
            // culture.
            var type = typeof(T);
            if (type == typeof(string))
            {
                return (T)(object)value;
            }
            if (type == typeof(int))
            {
                return (T)(object)int.Parse(value);
            }
            if (type == typeof(float))
            {
                return (T)(object)float.Parse(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(long))
            {
                return (T)(object)long.Parse(value);
            }
            if (type == typeof(double))
            {
                return (T)(object)double.Parse(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool))
            {
                return (T)(object)bool.Parse(value);
            }

            throw new NotSupportedException();
        }
    }
}
