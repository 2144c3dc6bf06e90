/*
 * Reconnects to the game server and keeps the command open until the connection-established event,
 * whose handler detaches itself and releases.
 */
using com.telrania.dice.legends.service.network.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.network
{
    public class ReconnectGameServerCommand : Command
    {
        [Inject] public IGameServer GameServer { get; set; }

        public override void Execute()
        {
            Retain();
            GameServer.ConnectionEstablish += OnConnectionEstablish;
            GameServer.Reconnect();
        }

        private void OnConnectionEstablish()
        {
            GameServer.ConnectionEstablish -= OnConnectionEstablish;
            Release();
        }
    }
}
