/*
 * Starts the Facebook connect service and finishes at once, without waiting for any result from
 * it.
 */
using com.telrania.dice.legends.service.userservice.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.lobby
{
    public class StartFacebookConnectServiceCommand : EventCommand
    {
        [Inject] public IFacebookConnectService FacebookConnectService { get; set; }

        public override void Execute()
        {
            FacebookConnectService.Start();
        }
    }
}
