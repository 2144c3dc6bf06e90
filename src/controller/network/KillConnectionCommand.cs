/*
 * Tells the game server to drop its connection and ends at once, without waiting for any
 * disconnect event.
 */
using com.telrania.dice.legends.service.network.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.network
{
    public class KillConnectionCommand : Command
    {
        [Inject] public IGameServer GameServer { get; set; }

        public override void Execute()
        {
            GameServer.KillConnection();
        }
    }
}
