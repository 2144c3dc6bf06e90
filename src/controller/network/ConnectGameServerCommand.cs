/*
 * Connects to the SmartFoxServer game server using the runtime network configuration, unless a
 * connection already exists. It builds the connection settings from the first TCP endpoint, the
 * first BlueBox endpoint and several server variables. It then waits for either the established or
 * the error event, and both handlers detach both events before ending the command.
 */
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.service.network.api;
using Sfs2X.Util;
using strange.extensions.command.impl;
using System.Linq;

namespace com.telrania.dice.legends.controller.network
{
    public class ConnectGameServerCommand : Command
    {
        [Inject] public IGameServer GameServer { get; set; }
        [Inject] public ApplicationSignal.MaintenanceMode MaintenanceModeSignal { get; set; }
        [Inject] public ApplicationSignal.LoadingError LoadingErrorSignal { get; set; }

        public override void Execute()
        {
            if (GameServer.IsConnected)
                return;

            Retain();

            var tcpEndPoint = RuntimeConfig.NetworkConfig.GetSfsEndPoints(NetworkConfig.ConnectionType.Tcp).First();
            var blueBoxEndPoint = RuntimeConfig.NetworkConfig.GetSfsEndPoints(NetworkConfig.ConnectionType.BlueBox).First();

            // Both the HTTP and HTTPS ports take the BlueBox endpoint's port, and no UDP host is
            // set.
            var config = new ConfigData
            {
                Debug = RuntimeConfig.NetworkConfig.GetServerVariable<bool>(ServerVariables.SfsDebug),
                UseBlueBox = RuntimeConfig.NetworkConfig.GetServerVariable<bool>(ServerVariables.UseBlueBox),
                Host = tcpEndPoint.Host,
                Port = tcpEndPoint.Port,
                HttpsPort = blueBoxEndPoint.Port,
                HttpPort = blueBoxEndPoint.Port,
                UdpHost = null,
                UdpPort = -1,
                BlueBoxPollingRate = RuntimeConfig.NetworkConfig.GetServerVariable<int>(ServerVariables.BlueBoxPollingRate),
                Zone = RuntimeConfig.NetworkConfig.GetServerVariable<string>(ServerVariables.Zone)
            };

            // Handlers are attached before Connect, so an event raised during the call is not
            // missed.
            GameServer.ConnectionEstablish += OnConnectionEstablish;
            GameServer.ConnectionError += OnConnectionError;
            GameServer.Connect(config);
        }

        private void OnConnectionEstablish()
        {
            GameServer.ConnectionEstablish -= OnConnectionEstablish;
            GameServer.ConnectionError -= OnConnectionError;
            Release();
        }

        private void OnConnectionError()
        {
            GameServer.ConnectionError -= OnConnectionError;
            GameServer.ConnectionEstablish -= OnConnectionEstablish;
            // An error dispatches the maintenance signal with its code, then fails the command so
            // the sequence stops.
            MaintenanceModeSignal.Dispatch("7");
            Fail();
            Release();
        }
    }
}
