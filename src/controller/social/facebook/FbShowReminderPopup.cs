/*
 * Fires the FireReminder trigger on the Facebook connect state machine when the active platform is
 * not Facebook. If Facebook is already active it does nothing.
 */
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.social.facebook
{
    public class FbShowReminderPopup : EventCommand
    {
        [Inject]
        public ISocialPlatformProxy PlatformProxy { get; set; }

        [Inject]
        public FacebookConnectFsm Fsm { get; set; }

        public override void Execute()
        {
            if (PlatformProxy.ActivePlatformType == PlatformType.Facebook)
            {
                return;
            }
            Fsm.Fire(FacebookConnectFsm.FbTrigger.FireReminder);
        }
    }
}
