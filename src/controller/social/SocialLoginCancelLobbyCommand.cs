/*
 * Handles a cancelled social login in the lobby by firing the PreviousState trigger, which steps
 * the Facebook connect state machine back.
 */
using com.telrania.dice.legends.service.userservice.platform.facebook;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.social
{
    public class SocialLoginCancelLobbyCommand : EventCommand
    {
        [Inject]
        public FacebookConnectFsm ConnectFsm { get; set; }

        public override void Execute()
        {
            ConnectFsm.Fire(FacebookConnectFsm.FbTrigger.PreviousState);
        }
    }
}
