/*
 * Plays the tournament through its screens. StartInTournamentLobby logs in as a guest, taps the
 * carousel's tournament game and waits for the round request; Play selects a round tile and
 * presses play; StartRound goes on until the gameplay state reaches Turn. RoundData replaces the
 * server's answers for ClientReadyRequest, GetDiceRequest and CollectDiceRequest with files from
 * the data/tournament folder beside this source file, so the round's dice and the other players
 * follow a script. Checks read TextMeshPro texts through SceneBuilder.Get and the requests the
 * game server received through GameServerStandIn.Requests.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.view.common.components.notification;
using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
using com.telrania.dice.legends.view.gameplay.components;
using com.telrania.dice.legends.view.gameplay.tournament;
using com.telrania.dice.legends.view.gameplay.tournament.round.components;
using com.telrania.dice.legends.view.tournament.components;
using Host;
using LocalServer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The tournament: its lobby with rounds and hall of fame, the round search, and a scripted round on its table to its result.</summary>
	public class TournamentTests
	{
		/// <summary>
		/// CallerFilePath fills source with this file's path at compile time, so the data folder is
		/// found next to the source and not in the build output.
		/// </summary>
		private static string Data([CallerFilePath] string source = null)
		{
			return Path.Combine(Path.GetDirectoryName(source), "data", "tournament");
		}

		/// <summary>The stand-in's data with the round's dice, bank and start answers of data/tournament.</summary>
		private static string RoundData()
		{
			// DataWith takes path and content pairs; SelectMany turns each name into two entries,
			// for example "sfs/GetDiceRequest.json" followed by the text of
			// data/tournament/GetDiceRequest.json.
			return TestApp.DataWith(new[] { "ClientReadyRequest", "GetDiceRequest", "CollectDiceRequest" }
				.SelectMany(n => new[] { "sfs/" + n + ".json", File.ReadAllText(Path.Combine(Data(), n + ".json")) }).ToArray());
		}

		private static string Text(Component view, string field)
		{
			return SceneBuilder.Get<TextMeshProUGUI>(view, field).text;
		}

		/// <summary>Starts the program, logs in as a guest and taps the lobby's tournament game.</summary>
		private static RoundSelectionBar StartInTournamentLobby(string data = null)
		{
			TestApp.StartInLobby(data);
			TestApp.TapGame(GameType.TOURNAMENT);
			// The scene change alone is not enough: the round tiles are built only from the answer
			// to GameTemplateRoundRequest.
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "TournamentLobby" && TestApp.Asked("GameTemplateRoundRequest")));
			// A few more frames so that the tiles built from that answer are in place before the
			// bar is read.
			TestApp.RunFor(0.3);
			return TestApp.Find<RoundSelectionBar>();
		}

		private static void Play(RoundSelectionBar bar, int round)
		{
			// Rounds are numbered from 1, so round 2 is child index 1; GetChild throws if the
			// container has fewer tiles than that.
			var tile = SceneBuilder.Get<RectTransform>(bar, "_roundContainer").GetChild(round - 1).GetComponent<RoundComponent>();
			// Setting isOn selects the tile, and the play button then acts on the selected round.
			tile.Toggle.isOn = true;
			SceneBuilder.Get<Button>(bar, "_playButton").onClick.Invoke();
		}

		/// <summary>Plays the first round from the tournament lobby up to the player's first turn.</summary>
		private static TournamentScreenView StartRound(string data)
		{
			Play(StartInTournamentLobby(data), 1);
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "TournamentGameplay" && TestApp.Find<TournamentScreenView>() != null));
			var screen = TestApp.Find<TournamentScreenView>();
			// The gameplay state comes from the context of the screen's root view; Turn is the
			// point where the player may roll.
			Assert.True(TestApp.RunUntil(() => TestApp.Instance<IGameplayState>(screen).IsInState(State.Turn)));
			return screen;
		}

		/// <summary>The tournament bar's rows, top first: name and place shown.</summary>
		private static string[] Ranking()
		{
			var bar = TestApp.Find<TournamentBar>();
			// Reads the rows from container 0 downward, each as name and place, for example "Ann
			// 1".
			return Enumerable.Range(0, bar.ContainerCount).Select(i => bar.GetPlayerContainer(i))
				.Select(row => row.Player.Name + " " + Text(row, "_position")).ToArray();
		}

		[Fact]
		public void TheTournamentLobbyShowsTheRoundsOfTheChosenGameAndTheTopThree()
		{
			var bar = StartInTournamentLobby();

			// Last, not Single, because only the newest round request is of interest here.
			Assert.Equal(2, ((GameTemplateRoundRequest)GameServerStandIn.Requests.Last(r => r.BodyClass == "GameTemplateRoundRequest").Body).GameTemplateId);
			Assert.Equal("Overcome 6 players in 2 rounds", Text(bar, "_labelDescriptionTotalRounds"));
			Assert.Equal("200", Text(bar, "_currentRoundCost"));
			var fame = TestApp.Find<HallOfFameView>();
			// Hall of fame entries are read as position followed by name.
			Assert.Equal(new[] { "1 Ann", "2 Bob", "3 Cid" }, fame.UserContainers.Select(c => Text((Component)c, "_position") + " " + Text((Component)c, "_name")));
		}

		[Fact]
		public void EscapeInTheTournamentLobbyAndTheRoundsNavigationBarLeadBackToTheLobby()
		{
			StartInTournamentLobby();
			// Escape is pressed through the test Input, and the following frames carry it back to
			// the lobby.
			Input.SetKeyDown(KeyCode.Escape, true);
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby"));

			// StartRound begins with a new start of the program, so this second half does not
			// depend on the Escape above.
			StartRound(RoundData());
			SceneBuilder.Get<Button>(TestApp.Find<com.telrania.dice.legends.view.common.components.NavigationBarView>(), "_lobbyButton").onClick.Invoke();
			// The navigation bar's lobby button first asks for confirmation in a Dialog.
			Assert.True(TestApp.RunUntil(() => TestApp.Find<com.telrania.dice.legends.view.common.components.Dialog>() != null));
			// Waits briefly so the dialog has finished showing and accepts the tap, as TestApp.Tap
			// does.
			TestApp.RunFor(0.2);
			SceneBuilder.Get<Button>(TestApp.Find<com.telrania.dice.legends.view.common.components.Dialog>(), "_yesButton").onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby"));
		}

		[Fact]
		public void TheChosenRoundIsSearchedAndItsGameLoads()
		{
			// Round 2 is picked, so the search must carry round id 2.
			Play(StartInTournamentLobby(), 2);

			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "TournamentGameplay"));
			// Single also checks that exactly one search request was sent.
			var search = (TournamentSearchGameRequest)GameServerStandIn.Requests.Single(r => r.BodyClass == "TournamentSearchGameRequest").Body;
			Assert.Equal(2, search.TournamentId);
			Assert.Equal(2, search.RoundId);
		}

		[Fact]
		public void ASearchErrorKeepsThePlayerInTheTournamentLobby()
		{
			// The search answer now carries an error result in place of a game.
			var data = TestApp.DataWith("sfs/TournamentSearchGameRequest.json",
				"{ \"response\": { \"$C\": \"TournamentSearchGameResponse\", \"result\": { \"errorCode\": 1, \"errorMessage\": \"no game\" } } }");
			Play(StartInTournamentLobby(data), 1);

			Assert.True(TestApp.RunUntil(() => TestApp.Asked("TournamentSearchGameRequest")));
			// A second of frames, so that any scene change would already have happened before the
			// scene is checked.
			TestApp.RunFor(1);
			Assert.Equal("TournamentLobby", TestApp.ActiveScene);
		}

		[Fact]
		public void ARoundIsPlayedRankedAndFinishedWithTheRoundAndGameResults()
		{
			var screen = StartRound(RoundData());
			var model = TestApp.Instance<IGameplayModel>(screen);
			var controls = TestApp.Find<ControlsBar>();
			Assert.Equal("Tournament", Text(TestApp.Find<Header>(), "_title"));

			// Turn 1: roll, keep 1-1-1-5 and bank 1050.
			Assert.True(controls.ButtonRoll.interactable);
			controls.ButtonRoll.onClick.Invoke();
			// The script gives six dice; keeping 1,1,1,5 leaves the 2 and the 3 on the table.
			Assert.True(TestApp.RunUntil(() => model.RoundDice.Count() == 6));
			TestApp.Keep(1, 1, 1, 5);
			Assert.Equal(new[] { 2, 3 }, TestApp.Find<TableView>().GetDice().Where(d => d.gameObject.activeSelf).Select(d => d.Face).OrderBy(d => d));
			// 1000 for the three 1s plus 50 for the 5, as in the scoring tests.
			Assert.Equal(1050, model.ScoringCombinations.Sum(c => c.Score));
			Assert.True(controls.ButtonSave.interactable);
			controls.ButtonSave.onClick.Invoke();
			// The bar is built from the server's answers, so the test waits until it has three
			// rows and the guest is in second place.
			Assert.True(TestApp.RunUntil(() => Ranking().Length == 3 && Ranking()[1].StartsWith("Guest")));
			Assert.Equal(new[] { "Ann 1", "Guest 2", "Bob 3" }, Ranking());
			// The panel shows the score with a thousands separator.
			Assert.Equal("1,050", Text(TestApp.Find<PlayerPanelView>(), "_score"));

			// Turn 2: a farkle, and the player's turns are over: the round result waits for the others.
			controls.ButtonRoll.onClick.Invoke();
			// The scripted second roll scores nothing, which ends the player's turns and opens the
			// round result.
			Assert.True(TestApp.RunUntil(() => TestApp.Find<FinishTournamentRoundDialog>() != null));
			var round = TestApp.Find<FinishTournamentRoundDialog>();
			Assert.Equal("1,050", Text(round, "_score"));
			// The round dialog shows the player's current place, while two other players still
			// have to finish.
			Assert.Equal("- 2 -", Text(round, "_position"));
			Assert.Contains(">2</color> more players", Text(round, "_playersNum"));
			Assert.True(TestApp.Instance<IGameplayState>(screen).IsInState(State.Observe));

			// The others finish: the game result with the server's place and prize, and the result notification.
			Assert.True(TestApp.RunUntil(() => TestApp.Find<FinishTournamentGameDialog>() != null && TestApp.Find<TournamentNotification>() != null));
			var game = TestApp.Find<FinishTournamentGameDialog>();
			Assert.Equal("2'nd PLACE", Text(game, "_placeText"));
			Assert.Equal("250", Text(game, "_winCoins"));
			Assert.True(TestApp.Instance<IGameplayState>(screen).IsInState(State.Finish));

			// Play again: the coin check passes and the tournament lobby opens for the next round.
			SceneBuilder.Get<Button>(game, "_replayButton").onClick.Invoke();
			// The replay button passes the coin check and goes back to the tournament lobby, not
			// to the main lobby.
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "TournamentLobby"));
		}

		[Fact]
		public void TheBarRanksByScoreAndShowsTheServersPlaceTheSameWay()
		{
			StartRound(RoundData());
			Assert.True(TestApp.RunUntil(() => Ranking().Length == 3));

			// An update for user 2003 sets that player's total to 500, and the bar moves Bob to
			// first place.
			GameServerStandIn.Session.RunAnswer("{ \"userVariables\": { \"$user\": 2003, \"TOTAL_SCORE\": 500 } }");
			Assert.True(TestApp.RunUntil(() => Ranking()[0] == "Bob 1"));
			// An update without $user raises the guest's own total to 700, which puts the guest
			// above Bob's 500.
			GameServerStandIn.Session.RunAnswer("{ \"userVariables\": { \"TOTAL_SCORE\": 700 } }");
			Assert.True(TestApp.RunUntil(() => Ranking()[0] == "Guest 1"));
			Assert.Equal("Bob 2", Ranking()[1]);

			// The server's first place (PLACE 1) is shown as 1, as the list's own first place is.
			GameServerStandIn.Session.RunAnswer("{ \"userVariables\": { \"PLACE\": 1 } }");
			// Frames pass so the update is applied before the row is read again.
			TestApp.RunFor(0.2);
			Assert.Equal("Guest 1", Ranking()[0]);
		}
	}
}
