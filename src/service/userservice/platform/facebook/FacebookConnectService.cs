/*
 * Wires the Facebook connect state machine to the UI, command dispatch and analytics by attaching
 * entry actions to its states. The popup states show a popup whose buttons fire NextState or
 * PreviousState back into the machine. Connecting dispatches FbMergeAccountCommand through the
 * cross-context dispatcher, and Connected records a FacebookLogin analytics trigger.
 */
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.analytics;
using com.telrania.dice.legends.view.analytics.api;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.facebook;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using com.telrania.dice.legends.controller.social.facebook;

namespace com.telrania.dice.legends.service.userservice.platform.facebook
{
    public class FacebookConnectService : IFacebookConnectService
    {
        [Inject]
        public FacebookConnectFsm Fsm { get; set; }

        [Inject]
        public PopupSignal.ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public PopupSignal.HidePopup HidePopupSignal { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        [Inject]
        public IAnalyticsTracker AnalyticsTracker { get; set; }

        /// <summary>
        /// Must run before any trigger is fired, or states are entered with only the actions from
        /// FacebookConnectFsm's constructor. Stateless adds these to the existing entry actions, so
        /// calling Start twice would run each one twice.
        /// </summary>
        public void Start()
        {
            Fsm.Configure(FacebookConnectFsm.FbState.ConnectPopup)
                .OnEntry(OnConnectPopupEntry);
            Fsm.Configure(FacebookConnectFsm.FbState.ReminderPopup)
                .OnEntry(OnReminderPopupEntry);
            Fsm.Configure(FacebookConnectFsm.FbState.Connecting)
                .OnEntry(OnConnectingEntry);
            Fsm.Configure(FacebookConnectFsm.FbState.Connected)
                .OnEntry(OnConnectedEntry);
        }

        private void OnConnectPopupEntry()
        {
            // Both popups use the same settings type, whose complete and cancel callbacks move the
            // machine forward or back.
            ShowPopupSignal.Dispatch(
                new PopupData()
                {
                    AssetName = AssetName.GetAssetName(Widget.FbConnect),
                    AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.FbConnect)),
                    Payload = new FbConnectView.Settings(FireComplete, FireCancel)
                });
        }

        private void OnReminderPopupEntry()
        {
            ShowPopupSignal.Dispatch(
                new PopupData()
                {
                    AssetName = AssetName.GetAssetName(Widget.FbReminder),
                    AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.FbReminder)),
                    Payload = new FbConnectView.Settings(FireComplete, FireCancel)
                });
        }

        private void OnConnectingEntry()
        {
            // Each entry into Connecting dispatches the command again, including a reentry from
            // Connected for permissions.
            Dispatcher.Dispatch(typeof (FbMergeAccountCommand));
        }

        private void OnConnectedEntry()
        {
            AnalyticsTracker.HandleTrigger(AnalyticsTriggerType.FacebookLogin);
        }

        private void FireComplete()
        {
            Fsm.Fire(FacebookConnectFsm.FbTrigger.NextState);
        }

        /// <summary>
        /// From either popup state this returns to Idle; from Connecting it returns to the state
        /// Connecting was entered from.
        /// </summary>
        private void FireCancel()
        {
            Fsm.Fire(FacebookConnectFsm.FbTrigger.PreviousState);
        }
    }
}
