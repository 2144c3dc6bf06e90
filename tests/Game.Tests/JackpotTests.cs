/*
 * Plays the jackpot game through the running app, from the lobby carousel through the jackpot
 * lobby to a scripted game and its result. Data() builds the server data from one or more scripted
 * game folders under data/jackpot plus any extra path and content pairs. StartFromLobby also
 * checks the scene order. PlayTheWonGame runs the shared winning path and returns the result
 * dialog, which several tests inspect. Other tests cover the header and last winner, the hall of
 * fame and top 100 paging, the live feed, the item challenge, leaving, search errors and buying
 * coins when they are short.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.gameplay.components;
using com.telrania.dice.legends.model.game.jackpot.halloffame;
using com.telrania.dice.legends.view.common.collection.api;
using com.telrania.dice.legends.view.gameplay.jackpot;
using com.telrania.dice.legends.view.gameplay.jackpot.components;
using com.telrania.dice.legends.view.gameplay.jackpot.halloffame;
using com.telrania.dice.legends.view.gameplay.jackpot.topplayers;
using com.telrania.dice.legends.view.gameplay.tournament.jackpot.components;
using com.telrania.dice.legends.view.lobby;
using com.telrania.dice.legends.view.lobby.gameselector;
using com.telrania.dice.legends.view.pp;
using Host;
using LocalServer;
using Xunit;

namespace Game.Tests
{
	/// <summary>The jackpot game: from the lobby through a scripted game (data/jackpot/&lt;game&gt;) to its result and back.</summary>
	public class JackpotTests
	{
		/// <summary>
		/// CallerFilePath fills in this source file's path at compile time, so the data folders are
		/// found next to it.
		/// </summary>
		private static string TestFolder([CallerFilePath] string path = null)
		{
			return Path.GetDirectoryName(path);
		}

		/// <summary>The stand-in's data with the files of scripted games (data/jackpot/&lt;game&gt;, by path) and other files replaced.</summary>
		private static string Data(string[] games, params string[] more)
		{
			var files = new List<string>();
			foreach (var game in games)
			{
				// Each file in a game folder becomes a pair of its path relative to that folder
				// and its content, for example sfs/X.json. The extra pairs in more follow all the
				// games' files.
				var folder = Path.Combine(TestFolder(), "data", "jackpot", game);
				foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
				{
					files.Add(Path.GetRelativePath(folder, file));
					files.Add(File.ReadAllText(file));
				}
			}
			return TestApp.DataWith(files.Concat(more).ToArray());
		}

		/// <summary>Starts the program, logs in and taps the jackpot game in the lobby's carousel, which goes by the jackpot lobby.</summary>
		private static JackpotScreenView StartFromLobby(string data, string login = "guest")
		{
			TestApp.StartInLobby(data, login: login);
			TestApp.TapGame(GameType.JACKPOT);
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "JackpotGameplay"));
			// Everything loaded after the first Lobby entry must go Loading, JackpotLobby,
			// Loading, JackpotGameplay.
			Assert.Equal(new[] { "Loading", "JackpotLobby", "Loading", "JackpotGameplay" }, TestApp.ScenesLoaded.SkipWhile(s => s != "Lobby").Skip(1));
			return TestApp.Find<JackpotScreenView>();
		}

		private static bool InState(JackpotScreenView screen, State state)
		{
			return TestApp.Instance<IGameplayState>(screen).IsInState(state);
		}

		private static T Field<T>(UnityEngine.Object view, string field)
		{
			return SceneBuilder.Get<T>(view, field);
		}

		private static void RunFrames(int frames)
		{
			// Each frame advances 1/30 s, so 70 frames run about 2.3 s of game time.
			for (int i = 0; i < frames; i++) UnityEngine.PlayerLoop.RunFrame(1f / 30f);
		}

		/// <summary>Rolls with the roll button and waits for the roll's state: Turn, or Farkle then its wait.</summary>
		private static void Roll(JackpotScreenView screen, State after)
		{
			TestApp.Find<ControlsBar>().ButtonRoll.onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => InState(screen, after)));
		}

		/// <summary>The won game: a farkle, the wait, the next turn's three ones banked; the result's coins, then the lobby.</summary>
		private static JackpotResultDialog PlayTheWonGame(JackpotScreenView screen)
		{
			Assert.True(TestApp.RunUntil(() => InState(screen, State.Turn)));
			Roll(screen, State.Farkle);
			// After about 2.3 s the machine is still in Farkle, then the next turn begins with no
			// dice kept.
			RunFrames(70);
			Assert.True(InState(screen, State.Farkle));
			Assert.True(TestApp.RunUntil(() => InState(screen, State.Turn)));
			var model = TestApp.Instance<IGameplayModel>(screen);
			Assert.Empty(model.SelectedDice);
			Roll(screen, State.Turn);
			// The three ones are selected through the model directly rather than by tapping table
			// dice.
			model.SelectDie(1);
			model.SelectDie(1);
			model.SelectDie(1);
			TestApp.Find<ControlsBar>().ButtonSave.onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<JackpotResultDialog>() != null));
			return TestApp.Find<JackpotResultDialog>();
		}

		[Fact]
		public void AGameIsWonAfterAFarkleAndItsResultLeadsBackToTheLobby()
		{
			var screen = StartFromLobby(Data(new[] { "won" }));
			var dialog = PlayTheWonGame(screen);
			Assert.Equal("WinJackpotPopup", dialog.name.Replace("(Clone)", ""));
			// N0 formats with the current culture's group separator, the same way the dialog does.
			Assert.Equal(12500.ToString("N0"), Field<TMPro.TextMeshProUGUI>(dialog, "_winAmount").text);
			// The tween runs from the balance after the entry cost to the balance with the prize: 5000 - 50 + 12500.
			Assert.Equal(17450f, Field<com.telrania.dice.legends.view.common.tween.Tween>(dialog, "_balance").L1);
			Field<UnityEngine.UI.Button>(dialog, "_closeButton").onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby"));
		}

		[Fact]
		public void AWonGameSharedFromItsResultReachesFacebook()
		{
			var dialog = PlayTheWonGame(StartFromLobby(Data(new[] { "won" }), "facebook"));
			// publish_actions is granted only now, yet sharing still asks for it first.
			Facebook.Unity.FacebookStandIn.User.Permissions.Add("publish_actions");
			var share = Field<UnityEngine.UI.Toggle>(dialog, "_shareToggle");
			Assert.True(share.gameObject.activeInHierarchy);
			share.isOn = true;
			var calls = FacebookTests.FacebookCalls(() => Field<UnityEngine.UI.Button>(dialog, "_replayButton").onClick.Invoke());
			Assert.Equal("LogInWithPublishPermissions publish_actions", calls[0]);
			// The share posts the won action with a link to the local server's jackpot_winner
			// page.
			Assert.Contains(calls, c => c.StartsWith("API POST /me/dicelegends:won jackpot=http://127.0.0.1:") && c.Contains("/social/og/jackpot_winner?user_name=Guest&game_title=Jackpot"));
		}

		[Fact]
		public void AFarkleThatEndsTheGameShowsTheLoseDialogAfterTheWait()
		{
			var screen = StartFromLobby(Data(new[] { "lost" }));
			Assert.True(TestApp.RunUntil(() => InState(screen, State.Turn)));
			Roll(screen, State.Farkle);
			RunFrames(70);
			Assert.True(InState(screen, State.Farkle));
			Assert.True(TestApp.RunUntil(() => TestApp.Find<JackpotResultDialog>() != null));
			var dialog = TestApp.Find<JackpotResultDialog>();
			Assert.True(InState(screen, State.Finish));
			Assert.Equal("LoseJackpotPopup", dialog.name.Replace("(Clone)", ""));
			Assert.Equal(0.ToString("N0"), Field<TMPro.TextMeshProUGUI>(dialog, "_winAmount").text);
		}

		[Fact]
		public void ASearchErrorGoesBackToTheLobbyWithMaintenanceCode3()
		{
			// The search file's content is given as null here; the search's answer is sent by hand
			// with RunAnswer below.
			StartFromLobby(Data(new string[0], "sfs/JackpotSearchGameRequest.json", null));
			Assert.True(TestApp.RunUntil(() => TestApp.Asked("JackpotSearchGameRequest")));
			RunFrames(10);
			// The server answers once the scene has loaded.
			GameServerStandIn.Session.RunAnswer("{ \"response\": { \"$C\": \"JackpotSearchGameResponse\", \"result\": { \"errorCode\": 1, \"errorMessage\": \"maintenance\" } } }",
				GameServerStandIn.Requests.Last(r => r.BodyClass == "JackpotSearchGameRequest"));
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby"));
			var popup = TestApp.Find<com.telrania.dice.legends.view.preloader.components.PreloaderPopupView>();
			// The popup's message must contain the code 3.
			Assert.Contains("(3)", Field<UnityEngine.UI.Text>(popup, "_messageText").text);
		}

		private static string Text(UnityEngine.Object view, string field)
		{
			return Field<TMPro.TextMeshProUGUI>(view, field).text;
		}

		private static string[] Names(com.telrania.dice.legends.view.common.collection.PlayerCollection list)
		{
			// Each row is cast to Component so its _name text field can be read.
			return list.UserContainers.Select(row => Text((UnityEngine.Component)row, "_name")).ToArray();
		}

		[Fact]
		public void TheHeaderFollowsThePotAndAnotherPlayersWinBecomesTheLastWinnerAfterItsAnimation()
		{
			var screen = StartFromLobby(Data(new[] { "won" }));
			Assert.True(TestApp.RunUntil(() => InState(screen, State.Turn)));
			var pot = Field<com.telrania.dice.legends.view.common.tween.Tween>(TestApp.Find<JackpotHeaderView>(), "_tween");
			var lastWinner = TestApp.Find<JackpotLastWinner>();
			// Before the push, the pot's tween ends at 12500 and the first last-winner name is
			// shown.
			Assert.Equal(12500f, pot.L1);
			Assert.Equal("Ann", Text(lastWinner, "_name"));

			// A room variable push lowers the pot to 5000 and names a new last winner.
			GameServerStandIn.Session.RunAnswer("{ \"roomVariables\": { \"JACKPOT_BALANCE\": 5000.0, \"JACKPOT_LAST_WINNER\": [ { \"$C\": \"LastWinner\", " +
				"\"userId\": 2003, \"firstName\": \"Cid\", \"userImage\": \"\", \"date\": 1700000500000, \"score\": 10100, \"winningSum\": 12500.0 } ] } }");
			var anotherWin = TestApp.Find<JackpotAnotherPlayerWin>();
			Assert.True(TestApp.RunUntil(() => Text(anotherWin, "_userName") == "Cid"));
			Assert.Equal(5000.ToString("N0"), Text(anotherWin, "_jackpot"));
			// The pot follows at once, but the last winner keeps the old name until the other
			// player's win animation has shown the new one.
			Assert.Equal(5000f, pot.L1);
			Assert.Equal("Ann", Text(lastWinner, "_name"));
			Assert.True(TestApp.RunUntil(() => Text(lastWinner, "_name") == "Cid"));
		}

		[Fact]
		public void TheNavigationBarLeavesTheGameForTheLobbyOnceThePlayerSaysYes()
		{
			var screen = StartFromLobby(Data(new[] { "won" }));
			Assert.True(TestApp.RunUntil(() => InState(screen, State.Turn)));
			Field<UnityEngine.UI.Button>(TestApp.Find<NavigationBarView>(), "_lobbyButton").onClick.Invoke();
			Dialog dialog = null;
			Assert.True(TestApp.RunUntil(() => (dialog = TestApp.Find<Dialog>()) != null));
			TestApp.RunFor(0.2);
			Field<UnityEngine.UI.Button>(dialog, "_yesButton").onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby"));
			Assert.True(TestApp.Asked("LeaveRoomRequest"));
		}

		[Fact]
		public void WithTooFewCoinsThePaymentPageInTheJackpotLobbyLeadsBackToTheLobbyUnpaidAndToTheGameWithAPurchase()
		{
			// The game server's coins (the start's check) are below the jackpot's cost of 50; the profile's let the carousel take the tap.
			var login = File.ReadAllText(Path.Combine(TestApp.ServerData, "sfs/LoginRequest.json"));
			// The login's chips drop from 5000 to 10, below the jackpot's cost of 50.
			TestApp.StartInLobby(TestApp.DataWith("sfs/LoginRequest.json", login.Replace("\"chips\": 5000.0", "\"chips\": 10.0")));
			TestApp.TapGame(GameType.JACKPOT);
			TestApp.TapBuy();
			TestApp.Tap<PurchaseSuccessView>("_okBtn");
			// One transaction was created, and paying did not start the game: closing the page
			// leaves the player in the jackpot lobby.
			Assert.Single(GameServerStandIn.HttpRequests, r => r.Path.EndsWith("createTransaction.do"));
			Assert.True(TestApp.RunUntil(() => TestApp.Find<PurchaseSuccessView>() == null));
			TestApp.Tap<PaymentPageView>("_closeButton");
			TestApp.RunFor(0.5);
			Assert.Null(TestApp.Find<PaymentPageView>());
			Assert.Equal("JackpotLobby", TestApp.ActiveScene);

			// The navigation bar leads back to one lobby, whose carousel takes the jackpot again; a purchase covering the cost starts the game once its coins come.
			TestApp.Tap<NavigationBarView>("_lobbyButton");
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby" && TestApp.Find<GameTemplateButton>() != null));
			Assert.Single(UnityEngine.Object.FindObjectsOfType<LobbyScreenView>());
			OnePF.OpenIAB.QueueTestPurchase("chips_1000");
			TestApp.TapGame(GameType.JACKPOT);
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "JackpotLobby"));
			TestApp.TapBuy();
			Assert.True(TestApp.RunUntil(() => GameServerStandIn.HttpRequests.Any(r => r.Path.EndsWith("updateTransaction.do"))));
			TestApp.RunFor(0.5);
			// The game server's part of the purchase: the PROFILE variable with the coins bought, then the progress push.
			GameServerStandIn.Session.RunAnswer(login.Replace("\"chips\": 5000.0", "\"chips\": 1010.0"));
			GameServerStandIn.Session.Push("PROFILE", new ProgressDataPush(new UserBalance(1010, 1, 0), 1, 1000, 0, 2, 100, new System.Collections.ArrayList()));
			TestApp.Tap<PurchaseSuccessView>("_okBtn");
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "JackpotGameplay"));
		}

		[Fact]
		public void TheHallOfFameShowsTheTopThreeAndTheTop100PopupPagesTheWinners()
		{
			var screen = StartFromLobby(Data(new[] { "won" }));
			var hallOfFame = TestApp.Find<JackpotHallOfFameView>();
			// The hall of fame fills three rows, in the order the server data gives.
			Assert.True(TestApp.RunUntil(() => hallOfFame.UserContainers.Count == 3));
			Assert.Equal(new[] { "Bob", "Ann", "Cid" }, Names(hallOfFame));
			var top100Button = Field<UnityEngine.UI.Button>(hallOfFame, "_top100Button");
			Assert.True(top100Button.gameObject.activeSelf);

			top100Button.onClick.Invoke();
			JackpotTopPlayersView top100 = null;
			// The popup's first page holds ten rows.
			Assert.True(TestApp.RunUntil(() => (top100 = TestApp.Find<JackpotTopPlayersView>()) != null && top100.UserContainers.Count == 10));
			// Scrolled to the end, the list asks the next page, which lands after the first; once all are loaded no more is asked.
			var model = TestApp.Instance<IScrollableListModel<JackpotHallOfFameDto>>(screen);
			var scroll = top100.GetComponentInChildren<UnityEngine.UI.ScrollRect>();
			scroll.verticalNormalizedPosition = 0;
			// Scrolling to the bottom loads a second page of two, which lands after the first ten.
			Assert.True(TestApp.RunUntil(() => top100.UserContainers.Count == 12));
			// Scrolling up and down again once all 12 are loaded must not ask again, so two
			// hallOfFame requests in all.
			scroll.verticalNormalizedPosition = 1;
			RunFrames(2);
			scroll.verticalNormalizedPosition = 0;
			RunFrames(10);
			// Places run 1 to 12 in order, with no page duplicated.
			Assert.Equal(Enumerable.Range(1, 12), model.Players.Select(p => p.Place));
			Assert.Equal(12, model.PlayerCount);
			Assert.Equal(2, GameServerStandIn.HttpRequests.Count(r => r.Path.EndsWith("jackpot/hallOfFame")));
		}

		[Fact]
		public void TheLiveFeedShowsTheLatestWinsAndAddsOnlyNewerOnesOnRefresh()
		{
			// The live feed file for the pruneDate query returns one newer win and the entry
			// already shown.
			StartFromLobby(Data(new[] { "won" }, "client/api/client/jackpot/liveFeed.pruneDate=1700000000000.json",
				"{ \"liveFeeds\": [ { \"userId\": 2004, \"firstName\": \"Dee\", \"userImage\": \"\", \"date\": 1700000500000, \"score\": 10050 }, " +
				"{ \"userId\": 2002, \"firstName\": \"Ann\", \"userImage\": \"\", \"date\": 1700000000000, \"score\": 10350 } ] }"));
			var feed = TestApp.Find<com.telrania.dice.legends.view.gameplay.jackpot.livefeed.JackpotLiveFeedView>();
			Assert.True(TestApp.RunUntil(() => feed.UserContainers.Count == 2));
			// The first load shows two rows, newest first.
			Assert.Equal(new[] { "Ann", "Bob" }, Names(feed));
			// The view refreshes every 30 seconds, asking for wins after the newest it holds.
			Assert.True(TestApp.RunUntil(() => feed.UserContainers.Count == 3));
			// The refresh adds only the newer win, at the top.
			Assert.Equal(new[] { "Dee", "Ann", "Bob" }, Names(feed));
		}

		[Fact]
		public void AWonGameCountsForTheItemChallengeShownInTheResult()
		{
			// The challenge folder's files are added after the won game's files.
			var screen = StartFromLobby(Data(new[] { "won", "challenge" }));
			PlayTheWonGame(screen);
			JackpotChallengeView challenge = null;
			Assert.True(TestApp.RunUntil(() => (challenge = TestApp.Find<JackpotChallengeView>()) != null && Text(challenge, "_lastWinnerName") == "Bob"));
			// The win moves the condition from 1 to 2 of 3.
			var progress = Field<com.telrania.dice.legends.view.common.tween.Tween>(challenge, "_progressTween");
			// The progress tween runs from 1 to 2.
			Assert.Equal(1f, progress.L0);
			Assert.Equal(2f, progress.L1);
		}
	}
}
