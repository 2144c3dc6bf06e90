/*
 * Plays the head-to-head match through the running app against the scripted answers in the server
 * data, from the lobby's game button to the result and back. Machine and Model resolve the
 * gameplay state machine and model from the live H2HScreenView, and the tests poll them and the
 * table's dice. Tap helpers press only interactable buttons, Roll waits for the scripted dice,
 * AnswerLeaveDialog checks the leave dialog's title before answering, and Score reads a player
 * panel's text. Tests that need other answers pass them to StartFromLobby through
 * TestApp.DataWith.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.gameplay.common.components.deck;
using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
using com.telrania.dice.legends.view.gameplay.userpanel.components;
using com.telrania.dice.legends.view.gameplay.components;
using com.telrania.dice.legends.view.gameplay.headtohead;
using com.telrania.dice.legends.view.lobby;
using com.telrania.dice.legends.view.lobby.gameselector;
using Host;
using LocalServer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The head-to-head match: from the lobby's start through the scripted match (stubs/Server/data/sfs) to its result and back.</summary>
	public class HeadToHeadTests
	{
		private static IGameplayState Machine
		{
			// Looked up on every access rather than cached, so after a scene reload it reads the
			// new screen's instance.
			get { return TestApp.Instance<IGameplayState>(TestApp.Find<H2HScreenView>()); }
		}

		private static IGameplayModel Model
		{
			get { return TestApp.Instance<IGameplayModel>(TestApp.Find<H2HScreenView>()); }
		}

		/// <summary>Starts the program, logs in as a guest and taps the lobby's head-to-head game.</summary>
		private static void StartFromLobby(string data = null)
		{
			TestApp.StartInLobby(data);
			TestApp.TapGame(GameType.H2H);
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "HeadToHeadGameplay"));
		}

		private static bool InState(State state)
		{
			// Checks the screen first, so polling during a scene change gives false instead of
			// asking Machine about a screen that is not there.
			return TestApp.Find<H2HScreenView>() != null && Machine.IsInState(state);
		}

		/// <summary>The player's tap on a button, which only an interactable button takes.</summary>
		private static void Tap(Button button)
		{
			// Fails with the button's name when it is not interactable, as a real tap would do
			// nothing.
			Assert.True(button.interactable, button.name + " is not interactable");
			button.onClick.Invoke();
		}

		private static void Tap(MagicButton button)
		{
			Assert.True(button.interactable, button.name + " is not interactable");
			button.onClick.Invoke();
		}

		/// <summary>Rolls and waits for the roll's dice on the table in the player's turn.</summary>
		private static void Roll(params int[] dice)
		{
			Tap(TestApp.Find<ControlsBar>().ButtonRoll);
			// Waits until the model's dice equal the given ones in order and the turn is back. The
			// next assertion sorts both sides because the table's active dice may come in another
			// order.
			Assert.True(TestApp.RunUntil(() => Model.RoundDice.SequenceEqual(dice) && InState(State.Turn)));
			Assert.Equal(dice.OrderBy(d => d), TestApp.Find<TableView>().GetDice().Where(d => d.gameObject.activeSelf).Select(d => d.Face).OrderBy(d => d));
		}

		private static Dialog ActiveDialog()
		{
			// Takes the first dialog that is active and enabled, skipping any that are left
			// disabled.
			return UnityEngine.Object.FindObjectsOfType<Dialog>().FirstOrDefault(d => d.isActiveAndEnabled);
		}

		/// <summary>The player's answer to the leave dialog, once it has opened.</summary>
		private static void AnswerLeaveDialog(bool yes)
		{
			Assert.True(TestApp.RunUntil(() => ActiveDialog() != null));
			// Gives the opened dialog a few frames before its title is read and a button is
			// tapped.
			TestApp.RunFor(0.2);
			Assert.Equal("LEAVE THE GAME?", SceneBuilder.Get<TextMeshProUGUI>(ActiveDialog(), "_title").text);
			Tap(SceneBuilder.Get<Button>(ActiveDialog(), yes ? "_yesButton" : "_noButton"));
		}

		private static string Score(bool mine)
		{
			// Single enforces exactly one panel for each side.
			var panel = UnityEngine.Object.FindObjectsOfType<PlayerPanelView>().Single(p => p.PlayerIsMe == mine);
			return SceneBuilder.Get<TextMeshProUGUI>(panel, "_score").text;
		}

		[Fact]
		public void AMatchRunsFromTheLobbyToItsResultAndBack()
		{
			StartFromLobby();
			Assert.True(TestApp.RunUntil(() => InState(State.Turn)));
			Assert.True(TestApp.Asked("ClientReadyRequest"));
			var observed = 0;
			var farkled = false;
			// Extra OnEntry handlers count Observe entries and note a Farkle so the tests can wait
			// on those transitions.
			Machine.Configure(State.Observe).OnEntry(() => observed++);
			Machine.Configure(State.Farkle).OnEntry(() => farkled = true);
			var controls = TestApp.Find<ControlsBar>();

			Roll(1, 1, 1, 5, 2, 3);
			TestApp.Keep(1, 1, 1, 5);
			// After the first keep (three ones and a five), banking is already allowed.
			Assert.True(controls.ButtonSave.interactable);
			Roll(5, 3);
			TestApp.Keep(5);
			Tap(controls.ButtonSave);
			// The opponent's turn (three twos kept, then a farkle) is followed on the table, and the turn comes back.
			Assert.True(TestApp.RunUntil(() => Model.SelectedDice.SequenceEqual(new[] { 2, 2, 2 })
				&& TestApp.Find<TableView>().GetDice().Where(d => d.gameObject.activeSelf).Select(d => d.Face).OrderBy(d => d).SequenceEqual(new[] { 3, 4, 6 })));
			Assert.False(controls.ButtonRoll.interactable);
			Assert.True(TestApp.RunUntil(() => observed == 1 && InState(State.Turn)));
			// 1,100 is three ones (1000) plus the five from each roll (50 + 50).
			Assert.Equal("1,100", Score(true));

			Tap(controls.ButtonRoll);
			// The second roll farkles: the popup shows, then the opponent's turn is observed a
			// second time before the turn comes back.
			Assert.True(TestApp.RunUntil(() => SceneBuilder.Get<GameObject>(TestApp.Find<GameplayPopupContainer>(), "_farkle").activeSelf));
			Assert.True(TestApp.RunUntil(() => farkled && observed == 2 && InState(State.Turn)));
			Assert.Equal("1,000", Score(false));

			// All six dice are kept and banked, and the script ends the match there with a win.
			Roll(1, 1, 1, 1, 5, 5);
			TestApp.Keep(1, 1, 1, 1, 5, 5);
			Tap(controls.ButtonSave);
			Assert.True(TestApp.RunUntil(() => InState(State.Finish) && TestApp.Find<GameplayResultDialog>() != null));

			var result = TestApp.Find<GameplayResultDialog>();
			// Unity appends "(Clone)" to instantiated prefabs, so it is removed to compare the
			// prefab's name.
			Assert.Equal("WinHeadToHeadPopup", result.name.Replace("(Clone)", ""));
			Tap(SceneBuilder.Get<Button>(result, "_closeButton"));
			// Back in one lobby only, whose game button starts the next game.
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby" && TestApp.Find<GameTemplateButton>() != null));
			// Only one lobby view and one scroll view may exist, so no copy survives from the
			// earlier load.
			Assert.Single(UnityEngine.Object.FindObjectsOfType<LobbyScreenView>());
			Assert.Single(UnityEngine.Object.FindObjectsOfType<MainLobbyScrollView>());
			TestApp.TapGame(GameType.H2H);
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "HeadToHeadGameplay"));
		}

		[Fact]
		public void ABonusRollAfterEveryDieIsKeptStartsTheDeckAgainAndIsBanked()
		{
			// The data folder sits next to this source file; SourceFile gets that file's path at
			// compile time.
			var data = Path.Combine(Path.GetDirectoryName(SourceFile()), "data", "h2h", "hotdice");
			// Makes alternating path and content pairs for the two requests from the hotdice
			// files.
			StartFromLobby(TestApp.DataWith(new[] { "GetDiceRequest", "CollectDiceRequest" }
				.SelectMany(n => new[] { "sfs/" + n + ".json", File.ReadAllText(Path.Combine(data, "sfs", n + ".json")) }).ToArray()));
			Assert.True(TestApp.RunUntil(() => InState(State.Turn)));

			Roll(1, 2, 3, 4, 5, 6);
			TestApp.Keep(1, 2, 3, 4, 5, 6);
			Roll(1, 1, 1, 5, 5, 5);
			TestApp.Keep(1, 1, 1, 5, 5, 5);
			// The bonus roll's dice fill the deck's first row of six again; the rows below are empty.
			var cells = SceneBuilder.Get<SelectedDiceView[]>(TestApp.Find<SelectedDiceDeckView>(), "_dice");
			// The deck's first six cells hold the bonus roll, and the remaining cells are empty
			// (face 0).
			Assert.Equal(new[] { 1, 1, 1, 5, 5, 5 }, cells.Take(6).Select(d => d.Face).OrderBy(f => f));
			Assert.All(cells.Skip(6), d => Assert.Equal(0, d.Face));
			// Three ones (1000) and three fives (500) give 1500.
			Assert.Equal(1500, Model.ScoringCombinations.Sum(c => c.Score));

			Tap(TestApp.Find<ControlsBar>().ButtonSave);
			// The banked total of 2,500 includes both rolls' kept dice.
			Assert.True(TestApp.RunUntil(() => TestApp.Asked("CollectDiceRequest") && Score(true) == "2,500"));
			// The request body is read back to check that only the last roll's dice are banked.
			var bank = (CollectDiceRequest)GameServerStandIn.Requests.Single(r => r.BodyClass == "CollectDiceRequest").Body;
			Assert.Equal(new[] { 1, 1, 1, 5, 5, 5 }, bank.Dice.OrderBy(f => f));
		}

		private static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = null)
		{
			return path;
		}

		[Fact]
		public void BankingNeedsEveryKeptDieToScoreAndThreeHundredInTheRound()
		{
			StartFromLobby();
			Assert.True(TestApp.RunUntil(() => InState(State.Turn)));
			var controls = TestApp.Find<ControlsBar>();
			Assert.True(controls.ButtonRoll.interactable);
			Assert.False(controls.ButtonSave.interactable);

			// Right after a roll nothing is kept, so rolling again is blocked.
			Roll(1, 1, 1, 5, 2, 3);
			Assert.False(controls.ButtonRoll.interactable);
			// A lone five scores, so rolling again is allowed, but 50 is below the 300 needed to
			// bank.
			TestApp.Keep(5);
			Assert.True(controls.ButtonRoll.interactable);
			Assert.False(controls.ButtonSave.interactable);
			// A kept 2 does not score, so both rolling and banking are blocked.
			TestApp.Keep(2);
			Assert.False(controls.ButtonRoll.interactable);
			Assert.False(controls.ButtonSave.interactable);
			// The kept 2 goes back to the table from the deck.
			Tap(SceneBuilder.Get<SelectedDiceView[]>(TestApp.Find<SelectedDiceDeckView>(), "_dice").Single(d => d.Face == 2).GetComponentInChildren<Button>());
			// Five dice are active on the table: the six rolled minus the kept five.
			Assert.Equal(5, TestApp.Find<TableView>().GetDice().Count(d => d.gameObject.activeSelf));
			TestApp.Keep(1, 1, 1);
			// Three ones (1000) and the five (50) make 1050, and every kept die scores, so banking
			// is allowed.
			Assert.Equal(1050, Model.ScoringCombinations.Sum(c => c.Score));
			Assert.True(controls.ButtonSave.interactable);
			// The kept dice went to the server as the room's SELECTED_DICE, one row per roll.
			var rows = (Sfs2X.Entities.Data.ISFSArray)GameServerStandIn.Session.Rooms.Single().Variables.Single(v => v.Key == "SELECTED_DICE").Value;
			// The variable holds one row for this roll, in keep order; the 2 that was put back is
			// not in it.
			Assert.Equal(new[] { 5, 1, 1, 1 }, rows.Cast<System.Collections.IEnumerable>().Single().Cast<object>().Select(Convert.ToInt32));
		}
		[Fact]
		public void AnIdlePlayerIsShownTheScoringDiceOverTheirPlaces()
		{
			StartFromLobby();
			Assert.True(TestApp.RunUntil(() => InState(State.Turn)));
			Roll(1, 1, 1, 5, 2, 3);
			// _highlights maps each table die to its highlight; the four scoring dice are the
			// three ones and the five.
			var highlights = SceneBuilder.Get<IDictionary<TableDie, GameObject>>(TestApp.Find<GameplayHints>(), "_highlights");
			Assert.True(TestApp.RunUntil(() => highlights.Count == 4));
			TestApp.RunFor(0.2);
			// Each highlight must sit at its die's parent position, and four distinct x values
			// mean none of them overlap.
			Assert.All(highlights, h => Assert.Equal(h.Key.transform.parent.position, h.Value.transform.position));
			Assert.Equal(4, highlights.Select(h => h.Value.transform.position.x).Distinct().Count());
		}

		[Fact]
		public void TheNavigationBarAndEscapeAskBeforeLeavingTheGameForTheLobby()
		{
			StartFromLobby();
			Assert.True(TestApp.RunUntil(() => InState(State.Turn)));

			Tap(SceneBuilder.Get<Button>(TestApp.Find<NavigationBarView>(), "_lobbyButton"));
			// Answering no stays in the turn and sends no LeaveRoomRequest.
			AnswerLeaveDialog(false);
			TestApp.RunFor(0.5);
			Assert.True(InState(State.Turn));
			Assert.False(TestApp.Asked("LeaveRoomRequest"));

			// The test input reports Escape as pressed, which opens the same leave dialog.
			Input.SetKeyDown(KeyCode.Escape, true);
			AnswerLeaveDialog(true);
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby"));
			Assert.True(TestApp.Asked("LeaveRoomRequest"));
			// A game was under way, so leaving sends no matchmaking cancel.
			Assert.False(TestApp.Asked("H2hSearchGameCancelRequest"));
		}

		[Fact]
		public void LeavingWhileLookingForAnOpponentCancelsTheMatchmaking()
		{
			// The search answer names no opponent, so the machine stays in Matchmaking.
			StartFromLobby(TestApp.DataWith("sfs/H2hSearchGameRequest.json", "{\"response\": {\"$C\": \"H2hSearchGameResponse\", \"result\": {\"errorCode\": 0}}}"));
			Assert.True(TestApp.RunUntil(() => TestApp.Asked("H2hSearchGameRequest")));
			TestApp.RunFor(0.5);
			Assert.True(InState(State.Matchmaking));

			Input.SetKeyDown(KeyCode.Escape, true);
			AnswerLeaveDialog(true);
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby" && TestApp.Asked("H2hSearchGameCancelRequest")));
		}

		[Fact]
		public void AConnectionLostInATurnLogsInAgainAndEndsInOneWorkingLobby()
		{
			// The server drops the session as the player's roll goes out.
			StartFromLobby(TestApp.DataWith("sfs/GetDiceRequest.json", "{\"lost\": true}"));
			Assert.True(TestApp.RunUntil(() => InState(State.Turn)));
			// Baseline request count, so only the requests after the roll are checked for the new
			// login.
			int asked = GameServerStandIn.Requests.Count;

			Tap(TestApp.Find<ControlsBar>().ButtonRoll);
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "Lobby" && TestApp.Find<GameTemplateButton>() != null));
			// The first session plus the one the new login opened.
			Assert.Equal(2, GameServerStandIn.Sessions.Count);
			Assert.Single(GameServerStandIn.Requests.Skip(asked), r => r.BodyClass == "LoginRequest");
			Assert.Single(UnityEngine.Object.FindObjectsOfType<LobbyScreenView>());
			Assert.Single(UnityEngine.Object.FindObjectsOfType<MainLobbyScrollView>());
			TestApp.TapGame(GameType.H2H);
			// The rebuilt lobby must still start a match that reaches the player's turn.
			Assert.True(TestApp.RunUntil(() => TestApp.ActiveScene == "HeadToHeadGameplay" && InState(State.Turn)));
		}

		[Fact]
		public void ALostMatchShowsTheLoseDialogAndReplayStartsTheGameAgain()
		{
			// The opponent has the first turn and wins it at once.
			StartFromLobby(TestApp.DataWith("sfs/ClientReadyRequest.json", @"{
				""response"": { ""$C"": ""ClientReadyResponse"", ""result"": { ""errorCode"": 0 } },
				""roomVariables"": { ""GAME_STATUS"": 3, ""CURRENT_PLAYER"": 2, ""TURN_TIMER_START"": 30000.0 },
				""wait"": 1.0,
				""userVariables"": { ""PRIZE"": 0.0 },
				""steps"": [ { ""userVariables"": { ""$user"": 2002, ""TOTAL_SCORE"": 3000, ""SCORE_PANEL"": [ { ""$C"": ""ScorePanel"", ""score"": 3000 } ] } },
					{ ""roomVariables"": { ""WINNER_PLAYER"": 2002, ""FINISH_TYPE"": 0, ""GAME_STATUS"": 4 } } ]
			}"));
			Assert.True(TestApp.RunUntil(() => InState(State.Observe)));
			Assert.True(TestApp.RunUntil(() => TestApp.Find<GameplayResultDialog>() != null));

			var result = TestApp.Find<GameplayResultDialog>();
			Assert.Equal("LoseHeadToHeadPopup", result.name.Replace("(Clone)", ""));
			Assert.Equal("3,000", Score(false));
			Assert.Equal(4900, TestApp.Instance<com.telrania.dice.legends.model.user.api.IUserModel>(TestApp.Find<H2HScreenView>()).CoinsBalance);
			// Cleared so the check below sees only the loads after the replay.
			TestApp.ScenesLoaded.Clear();
			Tap(SceneBuilder.Get<Button>(result, "_replayButton"));
			Assert.True(TestApp.RunUntil(() => TestApp.ScenesLoaded.Contains("HeadToHeadGameplay") && TestApp.ActiveScene == "HeadToHeadGameplay"));
			// One search for the first match and one for the replay.
			Assert.Equal(2, GameServerStandIn.Requests.Count(r => r.BodyClass == "H2hSearchGameRequest"));
		}

		[Fact]
		public void ALateDiceAssetInATurnRestoresTheServersStateOnce()
		{
			StartFromLobby();
			Assert.True(TestApp.RunUntil(() => InState(State.Turn)));
			var screen = TestApp.Find<H2HScreenView>();
			var me = TestApp.Instance<com.telrania.dice.legends.model.user.api.IUserModel>(screen);

			var restores = 0;
			// This OnEntry overload receives the transition, so only entries triggered by Restore
			// are counted.
			Machine.Configure(State.Turn).OnEntry(t => restores += t.Trigger == Trigger.Restore ? 1 : 0);

			// LoadingComplete, which Turn does not take, restores the state the room tells (the player's turn) and is dropped.
			TestApp.Instance<GameplaySignal.DiceAssetsLoaded>(screen).Dispatch(me, H2HScene.Dice("dice_default"));
			Assert.Equal(1, restores);
			Assert.True(InState(State.Turn));
		}
		[Fact]
		public void TheTurnTimerRunsDownOnThePlayersPanelAndItsEndLeavesTheTurn()
		{
			StartFromLobby();
			Assert.True(TestApp.RunUntil(() => InState(State.Turn)));
			var mine = UnityEngine.Object.FindObjectsOfType<PlayerPanelView>().Single(p => p.PlayerIsMe);
			// The timer bar sits in the panel's private _playerPanel, inside its _progressBar
			// field.
			var timer = SceneBuilder.Get<ProgressBar>(SceneBuilder.Get<IngamePlayerPanel>(mine, "_playerPanel"), "_progressBar");
			var turnStart = Time.time;

			// The bar has to fall below half before the turn ends, then the machine moves to
			// Synchronization.
			Assert.True(TestApp.RunUntil(() => timer.Value < 0.5f));
			Assert.True(TestApp.RunUntil(() => InState(State.Synchronization)));
			// The room's TURN_TIMER_START gives the turn 30 s.
			Assert.InRange(Time.time - turnStart, 29.9f, 31f);
		}
	}
}
