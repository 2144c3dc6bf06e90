/*
 * Models the Facebook connect flow as a Stateless state machine that starts in Idle and moves
 * through popup, connecting and connected states. From Idle, FireConnectPopup skips the connect
 * popup when storage already holds IsAlreadyMerged. Connecting remembers the state it was entered
 * from, so PreviousState can return there.
 */
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using Stateless;

namespace com.telrania.dice.legends.service.userservice.platform.facebook
{
    public class FacebookConnectFsm : StateMachine<FacebookConnectFsm.FbState, FacebookConnectFsm.FbTrigger>
    {
        /// <summary>
        /// Read only when FireConnectPopup is fired, not in the constructor, so injection must be
        /// complete before that trigger.
        /// </summary>
        [Inject]
        public IPersistentStorage<DataKey> PersistentStorage { get; set; }


        private FbState _connectingSource;

        public enum FbState
        {
            Idle,
            ConnectPopup,
            ReminderPopup,
            Connecting,
            Connected
        }

        public enum FbTrigger
        {
            FireConnectPopup,
            FireReminder,
            FireConnecting,
            FireRequestPermissions,
            NextState,
            PreviousState,
            Logout
        }

        public FacebookConnectFsm() : base(FbState.Idle)
        {
            Configure(FbState.Idle)
                .PermitDynamic(FbTrigger.FireConnectPopup, () => PersistentStorage.HasKey(DataKey.IsAlreadyMerged) ? FbState.Connecting : FbState.ConnectPopup)
                .Permit(FbTrigger.FireReminder, FbState.ReminderPopup)
                .Permit(FbTrigger.FireConnecting, FbState.Connecting)
                .PermitReentry(FbTrigger.Logout);

            Configure(FbState.ConnectPopup)
                .Permit(FbTrigger.NextState, FbState.Connecting)
                .Permit(FbTrigger.PreviousState, FbState.Idle);

            Configure(FbState.ReminderPopup)
                .Permit(FbTrigger.NextState, FbState.Connecting)
                .Permit(FbTrigger.PreviousState, FbState.Idle);

            // Example: from Connected, FireRequestPermissions enters Connecting with
            // _connectingSource set to Connected, so PreviousState goes back to Connected; entered
            // from ConnectPopup, PreviousState goes back to ConnectPopup.
            Configure(FbState.Connecting)
                .OnEntry(transition => { _connectingSource = transition.Source; })
                .Permit(FbTrigger.NextState, FbState.Connected)
                .PermitDynamic(FbTrigger.PreviousState, () =>  _connectingSource);

            Configure(FbState.Connected)
                .Permit(FbTrigger.FireRequestPermissions, FbState.Connecting)
                .Permit(FbTrigger.Logout, FbState.Idle);
        }
    }
}
