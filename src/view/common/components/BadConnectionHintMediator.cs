using com.telrania.dice.legends.service.network.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.common.components
{
    /// <summary>
    /// Shows the bad-connection hint whenever the game server reports a connection issue (high
    /// latency).
    /// </summary>
    public class BadConnectionHintMediator : EventMediator
    {
        [Inject]
        public BadConnectionHintView View { get; set; }

        [Inject]
        public IGameServer GameServer { get; set; }

        public override void OnRegister()
        {
            GameServer.ConnectionIssue += View.Show;
        }

        public override void OnRemove()
        {
            GameServer.ConnectionIssue -= View.Show;
        }
    }
}
