/*
 * Checks the game-server client held by the lobby and its reconnect, then Facebook sign-in through
 * the preloader. The first test scripts replies in order per request type, sends three requests
 * and checks both what the server recorded and that each callback gets one reply with its fields
 * rebuilt. The second kills the session and checks that a second session repeats the login and the
 * lobby's data requests. The sign-in test switches FacebookStandIn.User between null and a player
 * to produce a cancelled and then a successful login, then restarts with the kept device data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.login.components;
using Facebook.Unity;
using Host;
using LocalServer;
using Sfs2X.Requests;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The game-server client as the lobby holds it: typed replies by uuid, and the connection watch.</summary>
	public class NetworkTests
	{
		[Fact]
		public void EachReplyReachesTheCallerOfItsRequestOnceWithItsFieldsRebuilt()
		{
			const string round = "{\"id\": 5, \"title\": \"Final\", \"description\": \"d\", \"cost\": 100.5, \"prize\": 1000.0, \"roundNumber\": 3, \"userSize\": 8, \"available\": true}";
			const string item = "{\"itemTemplate\": {\"id\": 9, \"title\": \"Gold\", \"bundleName\": \"dice_gold\", \"type\": 1}, \"itemConditions\": [{\"goal\": 10, \"progress\": 4, \"parameterType\": 2}]}";
			// Reply for the first round request: one round and one item template with a single
			// condition.
			string reply = "{\"$C\": \"GameTemplateRoundResponse\", \"gameTemplatesRounds\": [" + round + "], \"gameTemplateItem\": " + item + "}";
			// The first request's reply comes twice with its uuid; the second request's reply has no rounds.
			var data = TestApp.DataWith(
				"sfs/GameTemplateRoundRequest.json", "[{\"steps\": [{\"response\": " + reply + "}, {\"response\": " + reply + "}]}, {\"response\": {\"$C\": \"GameTemplateRoundResponse\", \"gameTemplatesRounds\": []}}]",
				"sfs/ValidateExistSnIdRequest.json", "{\"response\": {\"$C\": \"ValidateExistSnIdResponse\", \"snIds\": {\"fb-1\": 1}}}");
			var server = TestApp.StartInLobby(data).GetInstance<IGameServer>();

			var first = new List<GameTemplateRoundResponse>();
			var second = new List<GameTemplateRoundResponse>();
			var friends = new List<ValidateExistSnIdResponse>();
			// Both requests use the same type, so only their uuids tell which reply belongs to
			// which callback.
			server.SendRequest<GameTemplateRoundRequest, GameTemplateRoundResponse>(ServiceType.LOBBY, new GameTemplateRoundRequest(7), first.Add);
			server.SendRequest<GameTemplateRoundRequest, GameTemplateRoundResponse>(ServiceType.LOBBY, new GameTemplateRoundRequest(8), second.Add);
			server.SendRequest<ValidateExistSnIdRequest, ValidateExistSnIdResponse>(ServiceType.PROFILE, new ValidateExistSnIdRequest(new ArrayList { "fb-1", "fb-2" }), friends.Add);
			// Waits for the last reply, then lets 0.2 seconds run so a duplicate reply would have
			// arrived.
			Assert.True(TestApp.RunUntil(() => friends.Count == 1));
			TestApp.RunFor(0.2);

			var asked = GameServerStandIn.Requests.Where(r => r.BodyClass == "GameTemplateRoundRequest").ToList();
			// Requests are recorded in send order with their template ids.
			Assert.Equal(new long[] { 7, 8 }, asked.Select(r => ((GameTemplateRoundRequest)r.Body).GameTemplateId));
			Assert.Equal(2, asked.Select(r => r.Uuid).Distinct().Count());
			Assert.Equal(new[] { "fb-1", "fb-2" }, ((ValidateExistSnIdRequest)GameServerStandIn.Requests.Last().Body).SnIds);

			// Each callback got exactly one reply even though the first reply was sent twice.
			Assert.Empty(second.Single().GameTemplatesRounds);
			var answer = first.Single();
			Assert.Equal(new RoundTemplate(5, "Final", "d", 100.5, 1000.0, 3, 8, true), answer.GameTemplatesRounds.Single());
			// previewBundleName is absent from the JSON, so it stays null; type 1 maps to
			// ItemType.DICE.
			Assert.Equal(new ItemTemplate(9, "Gold", "dice_gold", null, ItemType.DICE), answer.GameTemplateItem.ItemTemplate);
			var condition = answer.GameTemplateItem.ItemConditions.Single();
			Assert.Equal(new[] { 10, 4 }, new[] { condition.Goal, condition.Progress });
			// parameterType 2 maps to JACKPOT_WIN.
			Assert.Equal(ConditionParameterType.JACKPOT_WIN, condition.ParameterType);
			Assert.Equal(1, friends.Single().SnIds["fb-1"]);
		}

		[Fact]
		public void ALostConnectionInTheLobbyLogsInAgainAndAsksForTheLobbysDataAgain()
		{
			TestApp.StartInLobby();
			// Counts taken now, so the Skip calls below look only at requests made after the kill.
			int sfs = GameServerStandIn.Requests.Count, http = GameServerStandIn.HttpRequests.Count;

			GameServerStandIn.Session.Kill();
			// The lobby's reconnect sequence: a new connection, the client service and game server logins, the profile, bonus and gifts.
			var again = new[] { "LoginRequest", "ProfileDataRequest", "GetDailyGiftRequest" };
			// Waits for the last steps of both the socket and the HTTP sequences.
			Assert.True(TestApp.RunUntil(() => GameServerStandIn.Requests.Skip(sfs).Any(r => r.BodyClass == "GetDailyGiftRequest")
				&& GameServerStandIn.HttpRequests.Skip(http).Any(r => r.Path.EndsWith("/coupons/userStats"))));
			Assert.Equal(2, GameServerStandIn.Sessions.Count);
			// Other requests may come in between, but these three each come once, in this order.
			Assert.Equal(again, GameServerStandIn.Requests.Skip(sfs).Select(r => r.BodyClass).Where(again.Contains));
			var paths = GameServerStandIn.HttpRequests.Skip(http).Select(r => r.Path).ToList();
			// Each client path appears exactly once after the kill.
			Assert.All(new[] { "/client/api/client/login", "/client/api/client/profile", "/client/api/client/bonus" }, p => Assert.Single(paths, p));
		}
	}

	/// <summary>Signing in with Facebook through the preloader, with the sign-in stand-in's user.</summary>
	public class FacebookSignInTests
	{
		private static void Tap(string button)
		{
			SceneBuilder.Get<Button>(TestApp.Find<LoginButtons>(), button).onClick.Invoke();
		}

		[Fact]
		public void ACancelledFacebookLoginReturnsToTheLoginScreenAndASignedInOneReachesTheLobbyAndIsKeptForTheNextStart()
		{
			// The persistent data returned here is passed to the later restart.
			var device = TestApp.Start();
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Login"));
			var player = FacebookStandIn.User;
			// With no user, the Facebook login fails and the Login scene loads a second time.
			FacebookStandIn.User = null;
			Tap("_facebookLogin");
			Assert.True(TestApp.RunUntil(() => TestApp.ScenesLoaded.Count(s => s == "Login") == 2));

			FacebookStandIn.User = player;
			Tap("_facebookLogin");
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby"));
			// The login body carries the signed-in Facebook id.
			Assert.Contains("\"" + player.Id + "\"", GameServerStandIn.HttpRequests.Last(r => r.Path.EndsWith("api/client/login")).Body);

			TestApp.Start(persistentData: device);
			Assert.True(TestApp.RunUntil(() => TestApp.Asked("LoginRequest")));
			// The restart logs in with the kept Facebook id and goes from Preloader to Lobby
			// without loading the Login scene.
			Assert.Equal(player.Id, ((LoginRequest)GameServerStandIn.Requests.First().Request).UserName);
			Assert.Equal(new[] { "Preloader", "Lobby" }, TestApp.ScenesLoaded);
		}
	}
}
