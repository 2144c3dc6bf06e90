/*
 * Logs out of the game server after clearing the user's profile data, gifts, in-app purchases,
 * leaderboard friends and payment page data. The command stays retained until the server reports a
 * successful logout.
 */
using com.telrania.dice.legends.model.inapps.api;
using com.telrania.dice.legends.model.leaderboard;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.payments.api;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.network
{
    public class LogoutGameServerCommand : Command
    {
        [Inject] public IGameServer GameServer { get; set; }

        [Inject] public IUserModel UserModel { get; set; }

        [Inject] public IGiftsModel GiftsModel { get; set; }

        [Inject] public IInappsModel InappsModel { get; set; }

		[Inject] public ILeaderboardModel LeaderboardModel { get; set; }

        [Inject] public IPaymentPageModel PaymentPageModel { get; set; }

        public override void Execute()
        {
            Retain();

            // Subscribed before Logout so a success raised during the call is still caught; the
            // handler removes itself before releasing.
            GameServer.LogoutSuccess += OnLogoutSuccess;

            UserModel.ClearProfileData();
            GiftsModel.Clear();
            InappsModel.Clear();
            LeaderboardModel.ClearFriends();
            PaymentPageModel.Clear();

            GameServer.Logout();
        }

        private void OnLogoutSuccess()
        {
            GameServer.LogoutSuccess -= OnLogoutSuccess;
            Release();
        }
    }
}
