/*
 * Each test starts the whole program into the lobby through TestApp.StartInLobby, sometimes over a
 * copy of the server data with some JSON files rewritten, then runs frames with RunUntil and
 * checks the scene's views, the lobby context's injected model and the requests GameServerStandIn
 * recorded. Server changes during a test arrive as PROFILE pushes on the game server session. The
 * helpers build template pages and coin data as JSON text, find carousel buttons by template id,
 * and read a view's text fields and buttons through SceneBuilder. HTTP answers arrive on other
 * threads, so every test waits for the carousel or a view to appear before it touches it.
 */
using System.Collections;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.leaderboard;
using com.telrania.dice.legends.view.lobby.bottompanel;
using com.telrania.dice.legends.view.lobby.gameselector;
using com.telrania.dice.legends.view.lobby.userbar;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.pp;
using com.telrania.dice.legends.view.profile;
using Host;
using LocalServer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The lobby from a started program: the game carousel, starting a game, the hourly bonus, the user bar, the leaderboard.</summary>
	public class LobbyTests
	{
		/// <summary>
		/// Relative path of the template page file inside the server data folder; DataWith replaces
		/// it with the given content.
		/// </summary>
		private const string Templates = "client/api/client/game/templates.json";
		private const string Setup = "sfs/UserGameTemplateIndexRequest.json";

		/// <summary>A page of head-to-head templates (cost 100, level 1) with the given ids.</summary>
		private static string Page(int page, params int[] ids)
		{
			// Each template's text is built to exact spacing because a test later edits single
			// fields with string.Replace on this literal text. For example, Page(0, 1, 2, 3) gives
			// page 0 with "Game 1" to "Game 3", each costing 100.0 at level 1.
			return "{ \"page\": " + page + ", \"gameTemplates\": [" + string.Join(",", ids.Select(id =>
				"{ \"id\": " + id + ", \"title\": \"Game " + id + "\", \"cost\": 100.0, \"win\": 190.0, \"gameLevel\": 1, \"gameType\": 0, \"roundNumber\": 3, \"pointToWin\": 0, \"assetName\": \"h2h_1\", \"bundleName\": \"lobby_h2h\", \"items\": [] }")) + "] }";
		}

		/// <summary>Seven templates in pages of three (the carousel's page size), the lobby set at the given index.</summary>
		private static string SevenGames(int index)
		{
			// With totalSize 7 and three per page, page 0 holds ids 1–3, page 1 holds ids 4–6 and
			// page 2 holds id 7. templateIndex is the saved position the lobby opens at.
			return TestApp.DataWith(Setup, "{ \"response\": { \"$C\": \"UserGameTemplateIndexResponse\", \"totalSize\": 7, \"templateIndex\": " + index + " } }",
				"client/api/client/game/templates.page=0.json", Page(0, 1, 2, 3),
				"client/api/client/game/templates.page=1.json", Page(1, 4, 5, 6),
				"client/api/client/game/templates.page=2.json", Page(2, 7));
		}

		private static string Profile(double chips)
		{
			// Works only if profile.json contains the literal "\"chips\": 5000.0"; otherwise
			// Replace changes nothing. Profile(120) writes "\"chips\": 120.0".
			return System.IO.File.ReadAllText(System.IO.Path.Combine(TestApp.ServerData, "client/api/client/profile.json")).Replace("\"chips\": 5000.0", "\"chips\": " + chips + ".0");
		}

		/// <summary>The player's coins: the profile's (the lobby's user model) and the game server's PROFILE variable (the start's check).</summary>
		private static string Coins(double profile, double gameServer)
		{
			// The two amounts can differ. Coins(5000, 50) lets the lobby's model allow a 100 game
			// while the game server's check refuses it.
			var login = System.IO.File.ReadAllText(System.IO.Path.Combine(TestApp.ServerData, "sfs/LoginRequest.json")).Replace("\"chips\": 5000.0", "\"chips\": " + gameServer + ".0");
			return TestApp.DataWith("client/api/client/profile.json", Profile(profile), "sfs/LoginRequest.json", login);
		}

		private static GameTemplateButton[] Buttons()
		{
			return TestApp.Find<MainLobbyScrollView>().GetComponentsInChildren<GameTemplateButton>();
		}

		private static GameTemplateButton Button(long id)
		{
			return Buttons().FirstOrDefault(b => b.GameTemplate.Id == id);
		}

		private static int Gets(string query)
		{
			// Matches on the query prefix, so Gets("page=0") counts a request for "page=0&size=3".
			return GameServerStandIn.HttpRequests.Count(r => r.Path.EndsWith("game/templates") && r.Query.StartsWith(query));
		}

		private static string Text(Component view, string field)
		{
			return SceneBuilder.Get<TextMeshProUGUI>(view, field).text;
		}

		private static Button Get(Component view, string button)
		{
			return SceneBuilder.Get<Button>(view, button);
		}

		[Fact]
		public void TheCarouselShowsTheFirstTemplatePageAndPollsTheVisibleJackpotPrize()
		{
			var binder = TestApp.StartInLobby();
			// Three buttons is the carousel's page size.
			Assert.True(TestApp.RunUntil(() => Buttons().Length == 3));
			Assert.Equal(new long[] { 1, 2, 3 }, Buttons().Select(b => b.GameTemplate.Id));
			Assert.All(Buttons(), b => Assert.True(Get(b, "_button").interactable));
			// The first page was requested exactly once.
			Assert.Equal(1, Gets("page=0&size=3"));

			GameTemplate jackpot = null;
			// The page gives template 2 a win of 190, so this waits until the jackpot prize answer
			// raises it to 10000 in the model.
			Assert.True(TestApp.RunUntil(() => binder.GetInstance<ILobbyModel>().TryGetTemplate(2, out jackpot) && jackpot.Win == 10000));
			Assert.True(TestApp.Asked("JackpotPrizeRequest"));
			// The label uses the current culture's N0 format, the same format used to build the
			// expected text.
			Assert.True(TestApp.RunUntil(() => Text(Button(jackpot.Id), "_prize") == 10000.ToString("N0")));
		}

		[Fact]
		public void AGameAboveThePlayersLevelIsLockedAndOneCostingMoreThanTheCoinsCannotBePlayed()
		{
			// Game 2 now costs 150 and game 3 needs level 2. With 120 coins at level 1, only game
			// 1 is playable.
			var page = Page(0, 1, 2, 3).Replace("\"id\": 2, \"title\": \"Game 2\", \"cost\": 100.0", "\"id\": 2, \"title\": \"Game 2\", \"cost\": 150.0")
				.Replace("\"id\": 3, \"title\": \"Game 3\", \"cost\": 100.0, \"win\": 190.0, \"gameLevel\": 1", "\"id\": 3, \"title\": \"Game 3\", \"cost\": 100.0, \"win\": 190.0, \"gameLevel\": 2");
			TestApp.StartInLobby(TestApp.DataWith(Templates, page, "client/api/client/profile.json", Profile(120)));
			Assert.True(TestApp.RunUntil(() => Buttons().Length == 3));
			Assert.True(Get(Button(1), "_button").interactable);
			Assert.False(Get(Button(2), "_button").interactable);
			Assert.Null(Button(1).GetComponentInChildren<Lock>());
			Assert.NotNull(Button(3).GetComponentInChildren<Lock>());

			// Coins that now cover both costs enable the dearer game, while the locked one stays disabled.
			GameServerStandIn.Session.Push("PROFILE", new ProgressDataPush(new UserBalance(6000, 1, 0), BalanceTransactionType.LEVEL_UP_BONUS, 5880, 0, 2, 100, new ArrayList()));
			// A balance of 6000 still at level 1 covers the 150 cost.
			Assert.True(TestApp.RunUntil(() => Get(Button(2), "_button").interactable));
			Assert.False(Get(Button(3), "_button").interactable);
			// A level-up that reaches the locked game unlocks it, but coins below its cost keep it disabled.
			GameServerStandIn.Session.Push("PROFILE", new ProgressDataPush(new UserBalance(60, 2, 0), BalanceTransactionType.LEVEL_UP_BONUS, 0, 0, 2, 100, new ArrayList()));
			// Level 2 reaches game 3, but a balance of 60 is below its cost of 100.
			Assert.True(TestApp.RunUntil(() => Button(3).GetComponentInChildren<Lock>().Unlocked));
			Assert.False(Get(Button(3), "_button").interactable);
		}

		[Fact]
		public void TheLobbyOpensAtTheSavedIndexAndLoadsOnlyThePagesHoldingIt()
		{
			var binder = TestApp.StartInLobby(SevenGames(5));
			// Index 5 is centred: the slots show indexes 4 to 6, held by pages 1 and 2.
			Assert.True(TestApp.RunUntil(() => Buttons().Length == 3));
			// Position 4 is the first visible slot. Its three slots hold indexes 4–6, which are
			// ids 5, 6 and 7.
			Assert.Equal(4, TestApp.Find<MainLobbyScrollView>().ScrollPosition);
			Assert.Equal(new long[] { 5, 6, 7 }, Buttons().Select(b => b.GameTemplate.Id));
			// Page 0 holds no visible slot, so it is never fetched.
			Assert.Equal(new[] { 0, 1, 1 }, new[] { "page=0", "page=1", "page=2" }.Select(Gets));
			// Sorted because the order of the two page requests is not fixed.
			Assert.Equal(new[] { 1, 2 }, binder.GetInstance<ILobbyModel>().RequestedPages.OrderBy(p => p));
		}

		[Fact]
		public void AGameUnlockedByALevelUpIsFoundOnALaterPageAndScrolledTo()
		{
			TestApp.StartInLobby(SevenGames(0));
			Assert.True(TestApp.RunUntil(() => Buttons().Length == 3));
			// Id 7 is on page 2, which the lobby has not loaded when it opens at index 0.
			var unlocked = new GameTemplate(7, "Game 7", 100, 190, 2, GameType.H2H, 3, 0, "h2h_1", "lobby_h2h", new ArrayList());
			GameServerStandIn.Session.Push("PROFILE", new ProgressDataPush(new UserBalance(7000, 2, 120), BalanceTransactionType.LEVEL_UP_BONUS, 2000, 100, 3, 300, new ArrayList { unlocked }));
			Assert.True(TestApp.RunUntil(() => Button(7) != null));
			// Id 7 sits at index 6. As index 5 gave position 4 above, position 5 centres index 6.
			Assert.Equal(5, TestApp.Find<MainLobbyScrollView>().ScrollPosition);
			// Finding the game fetched each page exactly once, none of them twice.
			Assert.Equal(new[] { 1, 1, 1 }, new[] { "page=0", "page=1", "page=2" }.Select(Gets));
		}

		[Fact]
		public void ChoosingAGameWithEnoughCoinsLoadsItsScene()
		{
			TestApp.StartInLobby();
			Assert.True(TestApp.RunUntil(() => Button(1) != null));
			Get(Button(1), "_button").onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.ScenesLoaded.Contains("HeadToHeadGameplay")));
		}

		[Fact]
		public void ChoosingAGameWithoutEnoughCoinsOpensTheShopAndStaysInTheLobby()
		{
			// Both amounts are below the 100 cost.
			TestApp.StartInLobby(Coins(50, 50));
			Assert.True(TestApp.RunUntil(() => Button(1) != null));
			Assert.False(Get(Button(1), "_button").interactable);
			// StartGame is called directly, without going through the disabled button.
			Button(1).StartGame();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<PaymentPageView>() != null));
			// The extra second gives any scene load time to begin before the scene is checked.
			TestApp.RunFor(1);
			Assert.Equal("Lobby", TestApp.ActiveScene);
		}

		[Fact]
		public void AGameStartRefusedByTheServersCoinsLetsThePlayerChooseAgainAfterTheFailedPurchase()
		{
			// The lobby sees 5000 coins, but the server's 50 refuses the start, so the shop opens.
			var binder = TestApp.StartInLobby(Coins(5000, 50));
			Assert.True(TestApp.RunUntil(() => Button(1) != null));
			int shops = 0;
			// Added after the start, so it counts only payment page popups shown during this test.
			binder.GetInstance<PopupSignal.ShowPopupSignal>().AddListener(p => shops += p.AssetName == Widget.PaymentPage.GetAssetName() ? 1 : 0);
			Button(1).StartGame();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<PaymentItemView>() != null));
			Get(TestApp.Find<PaymentItemView>(), "_buttonBuy").onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<PurchaseSuccessView>() != null));
			Get(TestApp.Find<PurchaseSuccessView>(), "_okBtn").onClick.Invoke();
			// Gives the success popup time to close before the second tap.
			TestApp.RunFor(0.5);

			Button(1).StartGame();
			// No frames ran since the second StartGame, so the shop popup is raised within that
			// call; the player is not stuck after the failed purchase.
			Assert.Equal(2, shops);
			Assert.Equal("Lobby", TestApp.ActiveScene);
		}

		[Fact]
		public void TheBonusCountsDownUntilItIsReady()
		{
			// nextCollectBonus of 10 seconds shows as "0:00:10".
			TestApp.StartInLobby(TestApp.DataWith("client/api/client/bonus.json", "{ \"nextCollectBonus\": 10, \"countCollectBonus\": 0 }"));
			var panel = TestApp.Find<LobbyBonusPanelView>();
			Assert.True(TestApp.RunUntil(() => Text(panel, "_timeText") == "NEXT BONUS 0:00:10"));
			Assert.False(panel.CollectButton.interactable);
			// The time limit is lowered to 10 seconds from the default of 20.
			Assert.True(TestApp.RunUntil(() => panel.CollectButton.interactable, 10));
			Assert.Equal("COLLECT", Text(panel, "_timeText"));
		}

		[Fact]
		public void AReadyBonusIsCollectedAndTheNextCountdownStarts()
		{
			TestApp.StartInLobby(TestApp.DataWith("client/api/client/bonus.json", "{ \"nextCollectBonus\": 0, \"countCollectBonus\": 1 }"));
			var panel = TestApp.Find<LobbyBonusPanelView>();
			Assert.True(TestApp.RunUntil(() => panel.CollectButton.interactable));
			panel.CollectButton.onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.Asked("CollectBonusRequest")));
			Assert.True(TestApp.RunUntil(() => !panel.CollectButton.interactable));
			// The next countdown starts from one hour. Either text passes because a second may
			// tick before the check.
			Assert.True(TestApp.RunUntil(() => Text(panel, "_timeText") == "NEXT BONUS 1:00:00" || Text(panel, "_timeText") == "NEXT BONUS 0:59:59"));
		}

		[Fact]
		public void TheUserBarShowsThePlayerWithTheDownloadedImageAndFollowsProgressPushes()
		{
			TestApp.StartInLobby();
			var bar = TestApp.Find<UserBar>();
			// The profile's 5000 chips shown with a thousands separator.
			Assert.Equal("5,000", Text(bar, "_balance"));
			Assert.Equal("1", Text(bar, "_level"));
			var image = SceneBuilder.Get<Image>(SceneBuilder.Get<Component>(bar, "_userImage"), "_image");
			// The sprite is set only after the avatar download; width 16 identifies the downloaded
			// image.
			Assert.True(TestApp.RunUntil(() => image.sprite != null && image.sprite.texture.width == 16));
			Assert.Contains(GameServerStandIn.HttpRequests, r => r.Path.EndsWith("avatar/1001.png"));

			// The bar must follow this push to level 2 and a balance of 7000.
			GameServerStandIn.Session.Push("PROFILE", new ProgressDataPush(new UserBalance(7000, 2, 120), BalanceTransactionType.LEVEL_UP_BONUS, 2000, 100, 3, 300, new ArrayList()));
			Assert.True(TestApp.RunUntil(() => Text(bar, "_level") == "2" && Text(bar, "_balance") == "7,000"));
		}

		[Fact]
		public void TheUserBarOpensTheProfileAndTheShop()
		{
			TestApp.StartInLobby();
			var bar = TestApp.Find<UserBar>();
			Get(bar, "_profileButton").onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<ProfileView>() != null));
			// A guest login shows the name "Guest".
			Assert.Equal("Guest", Text(TestApp.Find<ProfileView>(), "_name"));
			Assert.Equal("5,000", Text(TestApp.Find<ProfileView>(), "_balance"));

			Get(bar, "_getChipsButton").onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<PaymentItemView>() != null));
		}

		[Fact]
		public void TheLeaderboardLoadsTheFirstPageOfAllPlayersForAGuest()
		{
			TestApp.StartInLobby();
			Get(TestApp.Find<LobbyBottomPanelView>(), "_friendsButton").onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<LeaderboardView>() != null));
			var toggle = SceneBuilder.Get<Toggle>(TestApp.Find<LeaderboardView>(), "_toggleAll");
			// The toggle's name carries the number of loaded rows.
			Assert.True(TestApp.RunUntil(() => toggle.name == "All players(3)"));
			var request = GameServerStandIn.HttpRequests.Single(r => r.Path.EndsWith("lobby/leaderBoard"));
			// The guest's first request is for the first page of ten.
			Assert.StartsWith("page=0&size=10", request.Query);
			Assert.False(SceneBuilder.Get<GameObject>(TestApp.Find<LeaderboardView>(), "_spinner").activeSelf);
			var rows = TestApp.Find<LeaderboardView>().GetComponentsInChildren<LeaderboardItemView>();
			// Each row reads place, name and balance, in place order.
			Assert.Equal(new[] { "1 Ann 125,000", "2 Bob 98,000", "3 Guest 5,000" }, rows.Select(r => Text(r, "_place") + " " + Text(r, "_name") + " " + Text(r, "_balance")));

			// The friends tab asks the friends' board (a guest has none); the all tab shows the loaded board again.
			SceneBuilder.Get<Toggle>(TestApp.Find<LeaderboardView>(), "_toggleFriends").OnPointerClick(null);
			// The friends tab causes a second leaderboard request.
			Assert.True(TestApp.RunUntil(() => GameServerStandIn.HttpRequests.Count(r => r.Path.EndsWith("lobby/leaderBoard")) == 2));
			Assert.Contains("snIds=", GameServerStandIn.HttpRequests.Last(r => r.Path.EndsWith("lobby/leaderBoard")).Query);
			toggle.OnPointerClick(null);
			Assert.True(TestApp.RunUntil(() => toggle.isOn && toggle.name == "All players(3)"));
			// Going back to the all tab reuses the loaded board and sends no third request.
			Assert.Equal(2, GameServerStandIn.HttpRequests.Count(r => r.Path.EndsWith("lobby/leaderBoard")));
		}

		[Fact]
		public void EscapeInTheLobbyAsksBeforeQuitting()
		{
			TestApp.StartInLobby();
			Input.SetKeyDown(KeyCode.Escape, true);
			Assert.True(TestApp.RunUntil(() => TestApp.Find<Dialog>() != null));
			// A popup takes its buttons only once it has shown.
			TestApp.RunFor(0.2);
			Assert.Equal("LEAVING SO SOON?", Text(TestApp.Find<Dialog>(), "_title"));
			Get(TestApp.Find<Dialog>(), "_yesButton").onClick.Invoke();
			// Answering yes asks the player loop to quit.
			Assert.True(TestApp.RunUntil(() => PlayerLoop.QuitRequested));
		}
	}
}
