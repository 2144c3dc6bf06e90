/*
 * Drives a started program through the lobby's features and checks both what the screen shows and
 * the requests that GameServerStandIn records. Each test starts in the lobby through
 * TestApp.StartInLobby, with reply files built by TestApp.DataWith where needed. It acts by
 * invoking button handlers found with SceneBuilder.Get, then polls with TestApp.RunUntil or waits
 * with RunFor before it asserts. Server events are injected with GameServerStandIn.Session.Push,
 * and services and models are read from the injection binder that StartInLobby returns.
 */
using System;
using System.Collections;
using System.Linq;
using com.telrania.dice.legends.model.challenge;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.impl;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.notification;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.gifts;
using com.telrania.dice.legends.view.gifts.collect;
using com.telrania.dice.legends.view.gifts.send;
using com.telrania.dice.legends.view.inapps;
using com.telrania.dice.legends.view.lobby;
using com.telrania.dice.legends.view.lobby.bottompanel;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.pp;
using Facebook.Unity;
using Host;
using LocalServer;
using OnePF;
using strange.extensions.injector.api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Lobby services from a started program: buying coins, gifts, in-app messages, coupon links, notifications, challenges.</summary>
	public class LobbyServicesTests
	{
		/// <summary>
		/// Path of the in-app message list reply, written by TapInapp as the first file pair.
		/// </summary>
		private const string Messages = "inapp/messages.json";

		/// <summary>The player's tap on the lobby's bottom panel's gifts button.</summary>
		private static void OpenGifts()
		{
			Tap(TestApp.Find<LobbyBottomPanelView>(), "_giftsButton");
		}

		/// <summary>
		/// Counts every recorded HTTP request whose path ends with the suffix, whatever its method
		/// or outcome, so failed collects count too.
		/// </summary>
		private static int Posts(string path)
		{
			return GameServerStandIn.HttpRequests.Count(r => r.Path.EndsWith(path));
		}

		/// <summary>
		/// Invokes the onClick listeners directly, with no pointer event, so a button that is not
		/// interactable still runs its handler.
		/// </summary>
		private static void Tap(Component view, string button)
		{
			SceneBuilder.Get<Button>(view, button).onClick.Invoke();
		}

		/// <summary>
		/// Returns null while no view of type T exists, so RunUntil can poll this before the popup
		/// appears.
		/// </summary>
		private static string PopupText<T>(string field) where T : Component
		{
			var view = TestApp.Find<T>();
			return view == null ? null : SceneBuilder.Get<TextMeshProUGUI>(view, field).text;
		}

		[Fact]
		public void AnUnpaidPurchaseOpensATransactionShowsTheFailureAndClosesThePreloaderWithoutUpdatingIt()
		{
			// No purchase is queued in OpenIAB here, unlike the next test, so the store yields
			// nothing paid.
			var binder = TestApp.StartInLobby();
			TestApp.OpenPaymentPage();
			TestApp.TapBuy();
			// Waits for the success popup to show; its text is checked below as zero coins for $0.
			Assert.True(TestApp.RunUntil(() => PopupText<PurchaseSuccessView>("_text") != null));
			var create = GameServerStandIn.HttpRequests.Single(r => r.Path.EndsWith("createTransaction.do"));
			Assert.Contains("paymentOptionId=1", create.Body);
			Assert.Equal("You purchased 0 coins for $0", PopupText<PurchaseSuccessView>("_text"));
			// Without a paid purchase, no transaction update is sent.
			Assert.Equal(0, Posts("updateTransaction.do"));

			Tap(TestApp.Find<PurchaseSuccessView>(), "_okBtn");
			TestApp.RunFor(0.5);
			Assert.Null(binder.GetInstance<com.telrania.dice.legends.service.payments.api.IPaymentsService>().ProcessingItem);
			// Passes if the preloader is hidden or if its spinner is off.
			Assert.False(TestApp.Find<com.telrania.dice.legends.view.overlay.preloader.IngamePreloaderView>().gameObject.activeInHierarchy
				&& SceneBuilder.Get<GameObject>(TestApp.Find<com.telrania.dice.legends.view.overlay.preloader.IngamePreloaderView>(), "_spinner").activeSelf);
		}

		[Fact]
		public void AMadePurchaseIsSentToTheServerConsumedAndShownWhenTheProfilePushComes()
		{
			var binder = TestApp.StartInLobby();
			// Queued before the buy tap, so the store returns this product as bought.
			OpenIAB.QueueTestPurchase("chips_1000");
			TestApp.OpenPaymentPage();
			TestApp.TapBuy();
			// Waits until exactly one update has been posted.
			Assert.True(TestApp.RunUntil(() => Posts("updateTransaction.do") == 1));
			var update = GameServerStandIn.HttpRequests.Single(r => r.Path.EndsWith("updateTransaction.do"));
			Assert.Contains("transactionTicket=70001", update.Body);
			Assert.Contains("recovery=false", update.Body);
			TestApp.RunFor(0.5);
			// The popup waits for the profile push; the server's acceptance of the update alone
			// does not show it.
			Assert.Null(TestApp.Find<PurchaseSuccessView>());

			// The PROFILE push is what brings up the success popup with the purchased amount.
			GameServerStandIn.Session.Push("PROFILE", new ProgressDataPush(new UserBalance(6000, 1, 0), 1, 1000, 0, 2, 100, new ArrayList()));
			Assert.True(TestApp.RunUntil(() => PopupText<PurchaseSuccessView>("_text") == "You purchased 1,000 coins for $0.99"));
			Tap(TestApp.Find<PurchaseSuccessView>(), "_okBtn");
			TestApp.RunFor(0.5);
			Assert.Null(binder.GetInstance<com.telrania.dice.legends.service.payments.api.IPaymentsService>().ProcessingItem);

			// Consumed: the next start finds nothing to recover.
			TestApp.StartInLobby();
			// The count was 1 before the restart and is now 0, so StartInLobby begins a fresh
			// request record, and the restart posted no update.
			Assert.Equal(0, Posts("updateTransaction.do"));
		}

		[Fact]
		public void ThePaymentPageIsCachedForItsLifetimeThenLoadedAgain()
		{
			TestApp.StartInLobby();
			// Starting the lobby alone loads the payment page once.
			Assert.Equal(1, Posts("getPaymentPage.do"));
			TestApp.OpenPaymentPage();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<PaymentItemView>() != null));
			// Opening the shop reuses the page loaded at start.
			Assert.Equal(1, Posts("getPaymentPage.do"));

			TestApp.Find<PaymentPageView>().Close();
			// One 301-second frame moves time past the cache lifetime, so the next open loads the
			// page again.
			PlayerLoop.RunFrame(301f);
			TestApp.OpenPaymentPage();
			Assert.True(TestApp.RunUntil(() => Posts("getPaymentPage.do") == 2));
		}

		[Fact]
		public void TheDailyGiftIsListedAndCollected()
		{
			// Daily gift list with one 250-coin gift, and a collect reply whose error code is 0.
			var data = TestApp.DataWith(
				"sfs/GetDailyGiftRequest.json", "{ \"response\": { \"$C\": \"GetDailyGiftResponse\", \"gifts\": [ { \"$C\": \"DailyGift\", \"gitfAmount\": 250.0, \"senderName\": \"Daily\", \"senderAvatar\": null } ] } }",
				"sfs/CollectDailyGiftRequest.json", "{ \"response\": { \"$C\": \"CollectDailyGiftResponse\", \"gitfToken\": null, \"result\": { \"$C\": \"ErrorData\", \"errorCode\": 0, \"errorMessage\": null } } }");
			var binder = TestApp.StartInLobby(data);
			OpenGifts();
			// The row can exist before its gift data is bound, so both are awaited.
			Assert.True(TestApp.RunUntil(() => TestApp.Find<DailyGiftItemView>() != null && TestApp.Find<DailyGiftItemView>().DailyGift != null));
			var gift = TestApp.Find<DailyGiftItemView>();
			Assert.Equal(250.0, gift.DailyGift.GitfAmount);
			Assert.Equal(1, binder.GetInstance<com.telrania.dice.legends.service.gift.api.IGiftsModel>().GiftsCount);

			Tap(gift, "_collectButton");
			Assert.True(TestApp.RunUntil(() => gift.IsCollected));
			Assert.True(TestApp.Asked("CollectDailyGiftRequest"));
		}

		/// <summary>
		/// Facebook user 10001 with the user_friends permission and two friends, 10002 and 10003.
		/// </summary>
		private const string FbUser = "{\"user\": {\"id\": \"10001\", \"name\": \"Ann Lee\", \"first_name\": \"Ann\", \"last_name\": \"Lee\", " +
			"\"permissions\": [\"public_profile\", \"user_friends\"], \"friends\": [{\"id\": \"10002\", \"name\": \"Bo Ray\"}, {\"id\": \"10003\", \"name\": \"Cy Dee\"}]}}";

		/// <summary>Starts as a Facebook player with two friends and opens the gifts popup.</summary>
		private static IInjectionBinder GiftsPopup(string data)
		{
			// The facebook login makes the gifts popup list Facebook coupons and friends.
			var binder = TestApp.StartInLobby(data, login: "facebook");
			OpenGifts();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<GiftsDialogView>() != null));
			return binder;
		}

		[Fact]
		public void AReceivedGiftIsListedAndCollectedAndACollectOfAGiftAlreadyCollectedLeavesItUncollected()
		{
			// One coupon G1 of quantity 100 with multiplier 2, and a collect reply for G1 of 200.
			var data = TestApp.DataWith(FacebookStandIn.FileName, FbUser,
				"coupon/coupons.json", "[ { \"senderSnId\": \"10002\", \"token\": \"G1\", \"typeId\": 1, \"senderFirstName\": \"Bo\", \"quantity\": 100, \"multiplier\": 2, \"createDate\": 1 } ]",
				"coupon/coupons/collect.json", "{ \"token\": \"G1\", \"senderSnId\": \"10002\", \"groupId\": 1, \"typeId\": 1, \"quantity\": 200 }");
			var binder = GiftsPopup(data);
			var model = binder.GetInstance<com.telrania.dice.legends.service.gift.api.IGiftsModel>();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<GiftCollectItemView>() != null && TestApp.Find<GiftCollectItemView>().Coupon != null));
			var row = TestApp.Find<GiftCollectItemView>();
			// The row shows 200 coins for the coupon.
			Assert.Equal("sent you 200 coins", SceneBuilder.Get<TextMeshProUGUI>(row, "_giftInfo").text);
			Assert.Equal(1, model.GiftsCount);
			Tap(row, "_collectButton");
			Assert.True(TestApp.RunUntil(() => row.IsCollected));
			Assert.Contains("token=G1", GameServerStandIn.HttpRequests.Single(r => r.Path.EndsWith("coupons/collect")).Body);
			// A successful collect drops the gifts count from 1 to 0.
			Assert.Equal(0, model.GiftsCount);

			// The server lists it again but answers its collect with an error: the row and the count keep it.
			System.IO.File.Delete(System.IO.Path.Combine(data, "coupon/coupons/collect.json"));
			// Closing and waiting until the dialog is gone makes the reopen build new rows from a
			// fresh list.
			TestApp.Find<GiftsDialogView>().Close();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<GiftsDialogView>() == null));
			OpenGifts();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<GiftCollectItemView>() != null && TestApp.Find<GiftCollectItemView>().Coupon != null));
			row = TestApp.Find<GiftCollectItemView>();
			Tap(row, "_collectButton");
			// Waits for the second collect post; the extra half second lets its error reply be
			// handled before the row is checked.
			Assert.True(TestApp.RunUntil(() => Posts("coupons/collect") == 2));
			TestApp.RunFor(0.5);
			Assert.False(row.IsCollected);
			Assert.Equal(1, model.GiftsCount);
		}

		[Fact]
		public void AGiftSentToAFacebookFriendIsRecordedAndTheFriendMarkedSent()
		{
			// Existing-id check reply giving friend 10002 level 3 and 10003 level 7, and a send
			// reply for token S1 to 10002.
			var data = TestApp.DataWith(FacebookStandIn.FileName, FbUser,
				"sfs/ValidateExistSnIdRequest.json", "{ \"response\": { \"$C\": \"ValidateExistSnIdResponse\", \"snIds\": { \"10002\": 3, \"10003\": 7 } } }",
				"coupon/coupons/createSend.json", "{ \"token\": \"S1\", \"senderSnId\": \"10001\", \"typeId\": 1, \"receivers\": [ \"10002\" ] }");
			GiftsPopup(data);
			var dialog = TestApp.Find<GiftsDialogView>();
			// Clicking the toggle with a null event switches the dialog to its send tab.
			dialog.ToggleSend.OnPointerClick(null);
			// Rows are awaited until both friends are bound to them.
			Assert.True(TestApp.RunUntil(() => UnityEngine.Object.FindObjectsOfType<GiftSendItemView>().Count(i => i.User != null) == 2));
			var rows = UnityEngine.Object.FindObjectsOfType<GiftSendItemView>();
			// The rows come in the order asserted here, 10003 at level 7 first, then 10002 at
			// level 3.
			Assert.Equal(new[] { 7, 3 }, rows.Select(r => r.User.Level));
			var bo = rows.Single(r => r.User.UserProfile.id == "10002");
			Tap(bo, "_button");
			// The friend is marked sent; after that the row is hidden.
			Assert.True(TestApp.RunUntil(() => bo.User.AlreadySent));
			var send = GameServerStandIn.HttpRequests.Single(r => r.Path.EndsWith("coupons/createSend"));
			Assert.Contains("receiver=10002", send.Body);
			Assert.Contains("typeId=1", send.Body);
			Assert.True(TestApp.RunUntil(() => !bo.gameObject.activeSelf));

			// The collect tab is reached again from the send tab.
			dialog.ToggleCollect.OnPointerClick(null);
			Assert.True(SceneBuilder.Get<GiftsCollectView>(dialog, "_collectContent").IsActive);
			Assert.False(SceneBuilder.Get<GiftsSendView>(dialog, "_sendContent").IsActive);
		}

		/// <summary>
		/// Format template: {0} is the action id, {1} the action data and {2} the message type; the
		/// doubled braces become literal braces, so the URL keeps the text {base}.
		/// </summary>
		private const string InappMessage = "{{ \"service\": {{ \"code\": 0 }}, \"data\": [ {{ \"messageId\": 7, \"messageActionId\": {0}, \"actionData\": \"{1}\", \"messageType\": \"{2}\", \"messageUrl\": \"{{base}}inapp/image.png\", \"messageName\": \"m\" }} ] }}";

		/// <summary>Starts with one in-app message of the given action, waits for it to show and taps it.</summary>
		private static IInjectionBinder TapInapp(int action, string data, string type = "PROMOTION", params string[] more)
		{
			// Path and content pairs: the message list, an image file whose content is "png", then
			// any extra pairs given by the caller.
			var files = new[] { Messages, string.Format(InappMessage, action, data, type), "inapp/image.png", "png" }.Concat(more).ToArray();
			var binder = TestApp.StartInLobby(TestApp.DataWith(files));
			// Waits until the message is shown and its body button is interactable.
			Assert.True(TestApp.RunUntil(() => TestApp.Find<InappMessageView>() != null
				&& SceneBuilder.Get<Button>(TestApp.Find<InappMessageView>(), "_bodyButton").interactable));
			// The message is shown under the dialog layer.
			Assert.Same(TestApp.Find<DialogLayerView>().transform, TestApp.Find<InappMessageView>().transform.parent);
			Tap(TestApp.Find<InappMessageView>(), "_bodyButton");
			return binder;
		}

		[Fact]
		public void AnInappMessageShowsAndItsPaymentPageActionOpensTheShop()
		{
			// Action 4 opens the shop.
			TapInapp(4, "");
			Assert.True(TestApp.RunUntil(() => TestApp.Find<PaymentPageView>() != null));
		}

		[Fact]
		public void AnInappCouponActionCollectsTheCouponAndAnOpenRoomActionSelectsTheGame()
		{
			// Action 2 collects the coupon named in its data, C1.
			TapInapp(2, "C1");
			Assert.True(TestApp.RunUntil(() => PopupText<PurchaseSuccessView>("_text") == "AWESOME!\n500 coins were added to your balance."));

			// Action 201 with data "1" loads game template 1 through template.json.
			var binder = TapInapp(201, "1", "PROMOTION", "client/api/client/game/template.json",
				"{ \"gameTemplate\": { \"id\": 1, \"title\": \"Head to head\", \"cost\": 100.0, \"win\": 190.0, \"gameLevel\": 1, \"gameType\": 0, \"roundNumber\": 3, \"pointToWin\": 0, \"assetName\": \"h2h_1\", \"bundleName\": \"lobby_h2h\", \"items\": [] } }");
			GameTemplate selected = null;
			// The listener is added after the tap, so the selection is expected in a later frame,
			// once the template reply is handled.
			binder.GetInstance<LobbySignal.SelectGame>().AddListener(t => selected = t);
			Assert.True(TestApp.RunUntil(() => selected != null));
			Assert.Equal(1, selected.Id);
		}

		[Fact]
		public void AnInappActionWithAnUnknownIdOnlyCollectsTheMessage()
		{
			// Action 99 has no handler; an INFO message is used.
			TapInapp(99, "", "INFO");
			// The tap still posts a collect of message 7, the id used in InappMessage.
			Assert.True(TestApp.RunUntil(() => GameServerStandIn.HttpRequests.Any(r => r.Method == "POST" && r.Path.EndsWith("inapp/messages") && r.Query.Contains("message_id=7"))));
			// Half a second later neither the shop nor a success popup has opened.
			TestApp.RunFor(0.5);
			Assert.Null(TestApp.Find<PaymentPageView>());
			Assert.Null(TestApp.Find<PurchaseSuccessView>());
		}

		[Fact]
		public void ACouponLinkIsCollectedAndASecondCollectSaysItWasAlreadyCollected()
		{
			// The deep link is set before start, so the lobby collects coupon C1 on entering.
			BackgrounService.SetDeepLinkData("dice://open?CouponId=C1");
			TestApp.StartInLobby();
			Assert.True(TestApp.RunUntil(() => PopupText<PurchaseSuccessView>("_text") == "AWESOME!\n500 coins were added to your balance."));
			Assert.Contains("token=C1", GameServerStandIn.HttpRequests.Single(r => r.Path.EndsWith("coupons/collect")).Body);

			BackgrounService.SetDeepLinkData("dice://open?CouponId=C1");
			// With null as the collect reply's content, the second collect of C1 is shown as
			// already collected.
			TestApp.StartInLobby(TestApp.DataWith("coupon/coupons/collect.json", null));
			Assert.True(TestApp.RunUntil(() => PopupText<Dialog>("_text") == "This gift was already collected"));
		}

		private static string[] LevelsShown()
		{
			// Reads the level text of every level-up view currently in the scene.
			return UnityEngine.Object.FindObjectsOfType<LevelUpNotificationView>().Select(v => SceneBuilder.Get<TextMeshProUGUI>(v, "_level").text).ToArray();
		}

		[Fact]
		public void LevelUpJackpotAndTournamentPushesShowInTheNotificationBar()
		{
			TestApp.StartInLobby();
			// Jackpot template with id 3, used for the jackpot push.
			var template = new GameTemplate(3, "Jackpot", 50, 0, 1, GameType.JACKPOT, 1, 10000, "jackpot_1", "lobby_jackpot", new ArrayList());
			// Two level-ups at once are shown one after the other, each with its own level.
			GameServerStandIn.Session.Push("PROFILE", new ProgressDataPush(new UserBalance(7000, 2, 120), BalanceTransactionType.LEVEL_UP_BONUS, 2000, 100, 3, 300, new ArrayList()));
			GameServerStandIn.Session.Push("PROFILE", new ProgressDataPush(new UserBalance(9000, 3, 320), BalanceTransactionType.LEVEL_UP_BONUS, 2000, 100, 3, 300, new ArrayList()));
			Assert.True(TestApp.RunUntil(() => TestApp.Find<LevelUpNotificationView>() != null));
			// A second later (30 frames) the first is still shown alone.
			for (int i = 0; i < 30; i++) PlayerLoop.RunFrame(1f / 30f);
			Assert.Equal(new[] { "2" }, LevelsShown());
			// The second level-up then replaces the first and is shown alone.
			Assert.True(TestApp.RunUntil(() => LevelsShown().SequenceEqual(new[] { "3" })));

			GameServerStandIn.Session.Push("TOURNAMENT", new FinishJackpotPush(template));
			Assert.True(TestApp.RunUntil(() => TestApp.Find<JackpotNotification>() != null));
			// The jackpot notification names the template by its id.
			Assert.Equal("template:3", SceneBuilder.Get<TextMeshProUGUI>(TestApp.Find<JackpotNotification>(), "_textField").text);

			var tournament = new GameTemplate(2, "Tournament", 200, 1000, 1, GameType.TOURNAMENT, 5, 0, "tournament_1", "lobby_tournament", new ArrayList());
			// A tournament finish push for template 2, whose title is then shown.
			GameServerStandIn.Session.Push("TOURNAMENT", new TournamentFinishGamePush(1, 1000, new RoundTemplate(), tournament));
			Assert.True(TestApp.RunUntil(() => TestApp.Find<TournamentNotification>() != null));
			Assert.Equal("Tournament", SceneBuilder.Get<TextMeshProUGUI>(TestApp.Find<TournamentNotification>(), "_tournamentTitle").text);
		}

		[Fact]
		public void AChallengeCountsAWonGameOfItsTemplateOnly()
		{
			// One template, id 1, carrying item 11 with a goal of 2 and a progress of 0.
			const string templates = "{ \"page\": 0, \"gameTemplates\": [ { \"id\": 1, \"title\": \"Head to head\", \"cost\": 100.0, \"win\": 190.0, \"gameLevel\": 1, \"gameType\": 0, \"roundNumber\": 3, \"pointToWin\": 0, \"assetName\": \"h2h_1\", \"bundleName\": \"lobby_h2h\", \"items\": [ { \"itemTemplate\": { \"id\": 11, \"title\": \"Cup\", \"bundleName\": \"items\", \"previewBundleName\": \"items\", \"type\": 0 }, \"itemConditions\": [ { \"goal\": 2, \"progress\": 0, \"parameterType\": 0 } ] } ] } ] }";
			var binder = TestApp.StartInLobby(TestApp.DataWith("client/api/client/game/templates.json", templates));
			// Requests templates 0 to 10, which delivers the item challenge to the challenge
			// model.
			binder.GetInstance<ILobbyService>().RequestTemplateRange(0, 10);
			var challenges = binder.GetInstance<IChallengeModel>();
			var cup = new ItemTemplate(11, "Cup", "items", "items", 0);
			// GetChallengeProgress throws KeyNotFoundException until the templates arrive, so the
			// poll treats that as not yet.
			Assert.True(TestApp.RunUntil(() => { try { return challenges.GetChallengeProgress(cup) != null; } catch (System.Collections.Generic.KeyNotFoundException) { return false; } }));
			var progress = challenges.GetChallengeProgress(cup);

			var me = binder.GetInstance<IUserModel>();
			// A new template with only its Id set still counts, so the match goes by template id.
			var game = new GameTemplate { Id = 1 };
			var finished = binder.GetInstance<GameplaySignal.GameFinished>();
			// A win in template 2 does not count, and neither does a game of template 1 with no
			// winner.
			finished.Dispatch(new GameResult { GameTemplate = new GameTemplate { Id = 2 }, Winner = me });
			finished.Dispatch(new GameResult { GameTemplate = game, Winner = null });
			Assert.Equal(0, progress.Conditions.Single().Progress);
			// Two wins of template 1 reach the goal of 2.
			finished.Dispatch(new GameResult { GameTemplate = game, Winner = me });
			finished.Dispatch(new GameResult { GameTemplate = game, Winner = me });
			Assert.True(progress.IsComplete);
		}
	}
}
