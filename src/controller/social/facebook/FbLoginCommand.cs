/*
 * Fires whichever FbTrigger the event data carries on the Facebook connect state machine. The data
 * must be that enum type for the cast to succeed.
 */
using com.telrania.dice.legends.service.userservice.platform.facebook;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbLoginCommand : EventCommand
    {
        [Inject]
        public FacebookConnectFsm Fsm { get; set; }

        public override void Execute()
        {
            var trigger = (FacebookConnectFsm.FbTrigger)evt.data;
            Fsm.Fire(trigger);
        }
    }
}
