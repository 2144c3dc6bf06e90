/*
 * Drives the gifts popup. It wires the popup view's buttons to login, invite and permission
 * commands, which go out on the cross-context dispatcher, and forwards tab changes to the gifts
 * model. It chooses the popup state from the active social platform and the Facebook permissions.
 * UpdateState runs once from Start, after the user stats are requested, and again after each
 * successful login. Failed or canceled logins drop the view back to the Sa state. OnRemove undoes
 * every subscription that OnRegister made.
 */
using System;
using System.Linq;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.api.facebook;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using com.telrania.dice.legends.view.gifts.collect;
using UnityEngine.SocialPlatforms;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;

namespace com.telrania.dice.legends.view.gifts
{
    public class GiftsPopupMediator : EventMediator
    {
        /// <summary>
        /// Set only while Facebook is the active platform, by casting the platform's local user in
        /// UpdateState.
        /// </summary>
        private IFacebookLocalUser _fbUser;
        [Inject]
        public GiftsDialogView View { get; set; }

        [Inject]
        public IGiftsModel Model { get; set; }

        [Inject]
        public ISocialPlatform SocialPlatform { get; set; }

        [Inject]
        public IGiftService GiftService { get; set; }

        [Inject]
        public ISocialPlatformProxy SocialProxy { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        [Inject]
        public ISocialPlatformNotifier SocialPlatformNotifier { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.FbConnect += OnFbConnect;
            View.Invite += OnFbInvite;
            View.AskPermissions += OnAskPermissions;
            // Tab changes go straight to the model, with no mediator logic in between.
            View.ChangeTab += Model.SelectTab;
            // A successful login re-runs UpdateState, so the permissions and tab are read again
            // after the user connects.
            SocialPlatformNotifier.LoginSuccess += UpdateState;
            SocialPlatformNotifier.LoginFailed += LoginDissmissed;
            SocialPlatformNotifier.LoginCanceled += LoginDissmissed;
            Model.GiftsCountChanged += View.GiftsCountUpdate;
        }

        public void Start()
        {
            GiftService.GetUserStat();
            UpdateState();
        }

        private void UpdateState()
        {
            if (SocialProxy.ActivePlatformType == PlatformType.Facebook)
            {
                _fbUser = (IFacebookLocalUser)SocialPlatform.localUser;
                // Only the "user_friends" permission puts the view into General; without it the
                // view asks for permissions.
                View.SetState(_fbUser.Permissions.Contains("user_friends") ? GiftUserState.General : GiftUserState.NoPermissions);
            }
            else
            {
                View.SetState(GiftUserState.Sa);
            }
            // The model's current tab decides which toggle is switched on, so reopening the popup
            // restores the last tab.
            if (Model.CurrentTab == GiftsTab.Send)
            {
                View.ToggleSend.isOn = true;
                View.SetSendGifts();
            }
            else
            {
                View.ToggleCollect.isOn = true;
                View.SetCollectGifts();
            }
            // Pushes the current count once, because GiftsCountChanged only reports later changes.
            View.GiftsCountUpdate(Model.GiftsCount);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.FbConnect -= OnFbConnect;
            View.Invite -= OnFbInvite;
            View.AskPermissions -= OnAskPermissions;
            View.ChangeTab -= Model.SelectTab;
            SocialPlatformNotifier.LoginSuccess -= UpdateState;
            SocialPlatformNotifier.LoginFailed -= LoginDissmissed;
            SocialPlatformNotifier.LoginCanceled -= LoginDissmissed;
            Model.GiftsCountChanged -= View.GiftsCountUpdate;
        }

        private void OnFbConnect()
        {
            // The view shows Loading right away; the notifier's success, failure or cancel events
            // later replace that state.
            Dispatcher.Dispatch(typeof(FbLoginCommand), FacebookConnectFsm.FbTrigger.FireConnecting);
            View.SetState(GiftUserState.Loading);
        }

        private void OnFbInvite()
        {
            Dispatcher.Dispatch(typeof(FbInviteFriends));
        }

        private void OnAskPermissions()
        {
            // Goes through the same login command as connecting, with a trigger that requests
            // permissions instead.
            Dispatcher.Dispatch(typeof(FbLoginCommand), FacebookConnectFsm.FbTrigger.FireRequestPermissions);
        }

        private void LoginDissmissed()
        {
            View.SetState(GiftUserState.Sa);
        }
    }
}
