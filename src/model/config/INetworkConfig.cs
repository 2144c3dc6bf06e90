using System.Collections.Generic;

namespace com.telrania.dice.legends.model.config
{
	/// <summary>
	/// The network config loaded at start: game server endpoints, REST service addresses and the
	/// server and social variables.
	/// </summary>
	public interface INetworkConfig
	{
		IEnumerable<EndPoint> GetSfsEndPoints(NetworkConfig.ConnectionType connectionType);

		/// <summary>
		/// Throws NotSupportedException when the config has no address for the service.
		/// </summary>
		string GetServiceEndPoint(Service service);

		/// <summary>
		/// Gives default(T) when the variable is missing from the config.
		/// </summary>
		T GetServerVariable<T>(ServerVariables variable);
		T GetSocialVariable<T>(SocialVariables variable);
	}
}
