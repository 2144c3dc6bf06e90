using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;

namespace com.telrania.dice.legends.service.network.impl
{
	/// <summary>
	/// The game-server protocol this client speaks: its version and one extension proxy per
	/// ServiceType.
	/// </summary>
	public class GameServerProtocolConfig
	{
		public GameServerProtocolConfig()
		{
			ProtocolVersion = VersionType.V1;
			NetworkExtensions = new Dictionary<ServiceType, ISfsExtensionProxy>();
			foreach (ServiceType service in Enum.GetValues(typeof(ServiceType)))
			{
				NetworkExtensions[service] = new SfsExtensionProxy(service);
			}
		}

		public VersionType ProtocolVersion { get; private set; }

		public IDictionary<ServiceType, ISfsExtensionProxy> NetworkExtensions { get; private set; }
	}
}
