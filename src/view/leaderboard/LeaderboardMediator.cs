using System.Linq;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.leaderboard;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine.SocialPlatforms;

namespace com.telrania.dice.legends.view.leaderboard
{
    /// <summary>
    /// Runs the leaderboard popup: gives the model the Facebook friends, switches the board with
    /// the view's filter and loads its first page, and routes the Facebook and invite buttons.
    /// </summary>
    public class LeaderboardMediator : EventMediator
    {
        [Inject]
        public LeaderboardView View { get; set; }

        [Inject]
        public ILeaderboardModel Model { get; set; }

        [Inject]
        public ISocialPlatform SocialPlatform { get; set; }

        [Inject]
        public ISocialPlatformProxy SocialProxy { get; set; }

        [Inject]
        public ISocialPlatformNotifier SocialPlatformNotifier { get; set; }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        public override void OnRegister()
        {
            View.FilterChanged += OnFilterChanged;
            View.Facebook += OnFacebook;
            View.Invite += OnInvite;
            Model.Update += OnModelUpdate;
            SocialPlatformNotifier.LoginSuccess += UpdateState;
        }

        public override void OnRemove()
        {
            View.FilterChanged -= OnFilterChanged;
            View.Facebook -= OnFacebook;
            View.Invite -= OnInvite;
            Model.Update -= OnModelUpdate;
            SocialPlatformNotifier.LoginSuccess -= UpdateState;
        }

        public void Start()
        {
            UpdateState();
        }

        /// <summary>
        /// The friends board asks for the friends' ids, so they are set before any board loads; a
        /// guest has none. The invite button works only when connected to Facebook, otherwise it
        /// asks to connect.
        /// </summary>
        private void UpdateState()
        {
            var facebook = SocialProxy.ActivePlatformType == PlatformType.Facebook;
            View.SetInviteEnabled(facebook);
            View.SetLogoVisible(!facebook);

            var friends = facebook && SocialPlatform.localUser.friends != null
                ? SocialPlatform.localUser.friends.Select(f => f.id).ToList()
                : new System.Collections.Generic.List<string>();
            Model.ClearFriends();
            Model.SetFriends(friends);

            View.ChangeFilter(View.FriendsOnly);
        }

        private void OnFilterChanged(bool friendsOnly)
        {
            // SetMode shows the cached rows of the board at once; the preloader then waits for the
            // first page.
            Model.SetMode(friendsOnly);
            View.ShowPreloader(true);
            Model.LoadData(0);
        }

        private void OnModelUpdate()
        {
            View.ShowPreloader(false);
            View.UpdateCount(Model.PlayerCount);
        }

        private void OnFacebook()
        {
            Dispatcher.Dispatch(typeof(FbLoginCommand), FacebookConnectFsm.FbTrigger.FireConnecting);
        }

        private void OnInvite()
        {
            Dispatcher.Dispatch(typeof(FbInviteFriends));
        }
    }
}
