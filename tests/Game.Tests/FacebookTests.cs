/*
 * Drives the lobby's Facebook flows end to end through the running app and checks their effects.
 * Each test starts the app on Data(), which adds the FacebookStandIn user file and scripted
 * answers for the social login and logout requests to TestApp's server data. The test then presses
 * lobby buttons and polls FacebookConnectFsm's state, the ISocialPlatformProxy's active platform
 * and the requests GameServerStandIn recorded. GameServerLogins counts ProfileDataRequest bodies
 * to measure how often the game server session was opened. FacebookCalls reads what the Facebook
 * side was asked from captured console output, and JackpotTests reuses it.
 */
using System.Collections;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.facebook;
using com.telrania.dice.legends.view.gameplay.components;
using com.telrania.dice.legends.view.leaderboard;
using com.telrania.dice.legends.view.lobby;
using com.telrania.dice.legends.view.lobby.bottompanel;
using com.telrania.dice.legends.view.pp;
using Facebook.Unity;
using Host;
using LocalServer;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using FbState = com.telrania.dice.legends.service.userservice.platform.facebook.FacebookConnectFsm.FbState;

namespace Game.Tests
{
	/// <summary>Facebook from the lobby: connect and merge, log out to a guest, the reminder, invites and app requests.</summary>
	public class FacebookTests
	{
		/// <summary>
		/// The Facebook user the FacebookStandIn file holds: an id, profile fields, two granted
		/// permissions and two friends.
		/// </summary>
		private const string User = "{\"user\": {\"id\": \"10001\", \"name\": \"Ann Lee\", \"first_name\": \"Ann\", \"last_name\": \"Lee\", \"birthday\": \"01/02/1990\", " +
			"\"permissions\": [\"public_profile\", \"user_friends\"], \"friends\": [{\"id\": \"10002\", \"name\": \"Bo Ray\"}, {\"id\": \"10003\", \"name\": \"Cy Dee\"}]}}";

		/// <summary>
		/// Builds a successful server answer, with $C naming the response class and errorCode 0; a
		/// non-empty fields string is spliced in before result, so it must end with ", ".
		/// Answer("X") gives {"response": {"$C": "X", "result": {"errorCode": 0, "errorMessage":
		/// null}}}.
		/// </summary>
		private static string Answer(string response, string fields = "")
		{
			return "{\"response\": {\"$C\": \"" + response + "\", " + fields + "\"result\": {\"errorCode\": 0, \"errorMessage\": null}}}";
		}

		private static string Data()
		{
			// DataWith takes alternating path and content arguments; the login answer sets
			// margeStatus and provideBonus, which the first test expects to produce the merge and
			// the success popup.
			return TestApp.DataWith(FacebookStandIn.FileName, User,
				"sfs/LoginSocialNetworkAccountRequest.json", Answer("LoginSocialNetworkAccountResponse", "\"margeStatus\": true, \"provideBonus\": true, "),
				"sfs/LogoutSocialNetworkAccountRequest.json", Answer("LogoutSocialNetworkAccountResponse"));
		}

		private static ContextMenuView OpenMenu()
		{
			// Reads the lobby view's private _dropdownMenu through SceneBuilder.Get and clicks its
			// toggle, so each call opens the menu before one of its buttons is used.
			var menu = SceneBuilder.Get<ContextMenuView>(TestApp.Find<LobbyScreenView>(), "_dropdownMenu");
			menu.MainToggleButton.OnPointerClick(null);
			return menu;
		}

		[Fact]
		public void ConnectingFromTheMenuMergesTheGuestAccountAndLoggingOutGoesBackToAGuest()
		{
			// TrackedEvents is static and outlives a single test, so it is cleared under its own
			// lock before this run's facebook_login event is looked for.
			lock (AppsFlyer.TrackedEvents) AppsFlyer.TrackedEvents.Clear();
			var binder = TestApp.StartInLobby(Data());
			var fsm = binder.GetInstance<FacebookConnectFsm>();
			var platform = binder.GetInstance<ISocialPlatformProxy>();
			Assert.True(OpenMenu().FbConnectButton.gameObject.activeSelf);
			OpenMenu().FbConnectButton.onClick.Invoke();
			Assert.Equal(FbState.ConnectPopup, fsm.State);
			TestApp.Tap<FbConnectView>("_connectButton");

			// Every RunUntil result is asserted, so a condition that is never reached fails the
			// test instead of letting it go on.
			Assert.True(TestApp.RunUntil(() => fsm.State == FbState.Connected));
			Assert.True(TestApp.Asked("LoginSocialNetworkAccountRequest"));
			Assert.Equal(PlatformType.Facebook, platform.ActivePlatformType);
			Assert.Contains("facebook_login", AppsFlyer.TrackedEvents);
			// The server gave a bonus: the success popup shows; the game server session is opened again.
			TestApp.Tap<FbSuccessView>("_okButton");
			Assert.True(TestApp.RunUntil(() => TestApp.Find<FbSuccessView>() == null));
			// Two profile requests: the one from the first lobby login plus the one after the
			// merge reopened the session.
			Assert.True(TestApp.RunUntil(() => GameServerLogins() == 2));

			// Logging out asks first; keeping the gifts keeps Facebook.
			Assert.True(OpenMenu().FbDisconnectButton.gameObject.activeSelf);
			// The first logout is answered yes, which keeps Facebook. Half a second of frames
			// gives any logout request time to go out before its absence is asserted.
			OpenMenu().FbDisconnectButton.onClick.Invoke();
			TestApp.Tap<Dialog>("_yesButton");
			TestApp.RunFor(0.5);
			Assert.False(TestApp.Asked("LogoutSocialNetworkAccountRequest"));
			Assert.Equal(PlatformType.Facebook, platform.ActivePlatformType);

			// Waits for the first dialog to close so the next Tap<Dialog> acts on the dialog the
			// second logout opens.
			Assert.True(TestApp.RunUntil(() => TestApp.Find<Dialog>() == null));
			OpenMenu().FbDisconnectButton.onClick.Invoke();
			TestApp.Tap<Dialog>("_noButton");
			// Answering no does log out: the platform falls back to Guest, and the session is
			// opened a third time.
			Assert.True(TestApp.RunUntil(() => platform.ActivePlatformType == PlatformType.Guest && GameServerLogins() == 3));
			Assert.True(TestApp.Asked("LogoutSocialNetworkAccountRequest"));
			Assert.Equal(FbState.Idle, fsm.State);
			Assert.False(FB.IsLoggedIn);
			// The merge's and the logout's game server logouts drop no connection: no reconnect logs in to the client service again.
			TestApp.RunFor(0.5);
			// The client service logins equal the three session openings, so no extra login from a
			// reconnect happened in the half second after.
			Assert.Equal(3, LocalServer.GameServerStandIn.HttpRequests.Count(r => r.Path.EndsWith("api/client/login")));
		}

		[Fact]
		public void AMergeTheServerRefusesGoesBackToTheConnectPopupAndKeepsTheSession()
		{
			// The same login request answered with errorCode 1, so the merge is refused.
			var data = TestApp.DataWith(FacebookStandIn.FileName, User, "sfs/LoginSocialNetworkAccountRequest.json",
				"{\"response\": {\"$C\": \"LoginSocialNetworkAccountResponse\", \"result\": {\"errorCode\": 1, \"errorMessage\": \"refused\"}}}");
			var fsm = TestApp.StartInLobby(data).GetInstance<FacebookConnectFsm>();
			OpenMenu().FbConnectButton.onClick.Invoke();
			TestApp.Tap<FbConnectView>("_connectButton");

			Assert.True(TestApp.RunUntil(() => TestApp.Asked("LoginSocialNetworkAccountRequest")));
			Assert.True(TestApp.RunUntil(() => fsm.State == FbState.ConnectPopup && TestApp.Find<FbConnectView>() != null));
			TestApp.RunFor(0.5);
			// Only the lobby's first session opening is counted; the refused merge did not reopen
			// it.
			Assert.Equal(1, GameServerLogins());
		}

		/// <summary>
		/// The player buys coins: the user bar's chips button opens the payment page, the first option's buy is paid by the
		/// store (a test purchase), the server pushes the new balance and the player closes the success popup.
		/// </summary>
		private static void BuyCoins()
		{
			// The purchase is queued before the payment page opens, so the store pays the first
			// option's buy.
			OpenIAB.QueueTestPurchase("chips_1000");
			TestApp.OpenPaymentPage();
			TestApp.TapBuy();
			// The updateTransaction.do call shows the purchase reached the server; the balance
			// push is sent only after that.
			Assert.True(TestApp.RunUntil(() => GameServerStandIn.HttpRequests.Any(r => r.Path.EndsWith("updateTransaction.do"))));
			TestApp.RunFor(0.5);
			GameServerStandIn.Session.Push("PROFILE", new ProgressDataPush(new UserBalance(6000, 1, 0), 1, 1000, 0, 2, 100, new ArrayList()));
			TestApp.Tap<PurchaseSuccessView>("_okBtn");
		}

		[Fact]
		public void TheReminderAsksAGuestToConnectAndNotAFacebookPlayer()
		{
			var fsm = TestApp.StartInLobby(Data()).GetInstance<FacebookConnectFsm>();
			// The purchase is what raises the reminder for a guest.
			BuyCoins();
			Assert.True(TestApp.RunUntil(() => fsm.State == FbState.ReminderPopup));
			TestApp.Tap<FbConnectView>("_connectButton");
			Assert.True(TestApp.RunUntil(() => fsm.State == FbState.Connected));

			// A second start logged in through Facebook makes the same purchase; no reminder and
			// no connect popup may appear.
			fsm = TestApp.StartInLobby(Data(), login: "facebook").GetInstance<FacebookConnectFsm>();
			BuyCoins();
			TestApp.RunFor(0.5);
			Assert.NotEqual(FbState.ReminderPopup, fsm.State);
			Assert.Null(TestApp.Find<FbConnectView>());
		}

		/// <summary>Runs the action and then frames for a while, and gives what the Facebook stand-in was asked meanwhile.</summary>
		internal static string[] FacebookCalls(System.Action action)
		{
			// Console.Out is swapped for a StringWriter for the action and the half second after
			// it. The finally block puts the original writer back even when the action throws.
			var console = System.Console.Out;
			var log = new System.IO.StringWriter();
			System.Console.SetOut(log);
			try
			{
				action();
				TestApp.RunFor(0.5);
			}
			finally
			{
				System.Console.SetOut(console);
			}
			return log.ToString().Split('\n').Where(l => l.StartsWith("[Facebook stand-in]")).Select(l => l.Substring(20).Trim()).ToArray();
		}

		[Fact]
		public void TheLeaderboardsInviteButtonInvitesFriendsThroughFacebook()
		{
			// Starts with a Facebook login and waits for GetDailyGiftRequest before using the
			// lobby's bottom panel.
			TestApp.Start(Data(), login: "facebook");
			Assert.True(TestApp.RunUntil(() => TestApp.Asked("GetDailyGiftRequest")));
			SceneBuilder.Get<Button>(TestApp.Find<LobbyBottomPanelView>(), "_friendsButton").onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<LeaderboardView>() != null));
			TestApp.RunFor(0.2);

			var calls = FacebookCalls(() => SceneBuilder.Get<MagicButton>(TestApp.Find<LeaderboardView>(), "_inviteButton").onClick.Invoke());
			// Only the first call is checked: an AppInvite whose link points at the local server.
			Assert.StartsWith("Mobile.AppInvite http://127.0.0.1:", calls[0]);
			// Closes the dialog that follows the invite.
			TestApp.Tap<Dialog>("_okButton");
		}

		private static int GameServerLogins()
		{
			// BodyClass can be null on recorded requests, so it is checked before EndsWith.
			return LocalServer.GameServerStandIn.Requests.Count(r => r.BodyClass != null && r.BodyClass.EndsWith("ProfileDataRequest"));
		}
	}
}
