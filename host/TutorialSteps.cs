// The host's stand-in for the tutorials' animator controller assets: each tutorial's steps as states with the
// behaviours (and their serialized fields) the asset would hold, and the trigger or time that passes each step.
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.ftue;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.ftue.statemachinebehaviour;
using com.telrania.dice.legends.view.ftue.statemachinebehaviour.lobby;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class TutorialSteps
	{
		/// <summary>The offline jackpot tutorial: the player rolls, keeps the highlighted dice, and banks them.</summary>
		public static void Gameplay(Component tutorial)
		{
			SceneBuilder.Set(tutorial, "_name", "GameplayTutorial");
			var steps = Controller(tutorial, "GameplayTutorialSteps");
			steps.State("Wait").To("Roll", "Start");
			steps.State("Roll", Make<Checkpoint>(), Make<EnableControls>(b => { SceneBuilder.Set(b, "_rollButton", true); SceneBuilder.Set(b, "_shakeCup", true); })).To("FirstDice", "Next");
			steps.State("FirstDice", Make<RollDice>(b => SceneBuilder.Set(b, "_dices", new[] { 1, 5, 2, 3, 4, 6 })), Make<DisableCollect>(),
				Make<HighlightTableDice>(b => SceneBuilder.Set(b, "_dices", new[] { 0, 1 }))).To("Bank", null, 2f);
			steps.State("Bank", Make<EnableControls>(b => SceneBuilder.Set(b, "_saveButton", true))).To("Done", "Next");
			steps.State("Done", Make<PassTutorial>());
		}

		/// <summary>
		/// The lobby tutorial: once the lobby is set up and its head-to-head game is loaded it guides the profile button,
		/// then the game's button, whose tap starts that game, and is passed. Each of the two guides saves its step as the checkpoint.
		/// </summary>
		public static void Lobby(Component tutorial)
		{
			SceneBuilder.Set(tutorial, "_name", "LobbyTutorial");
			SceneBuilder.Set(tutorial, "_gameLoadedTrigger", "GameLoaded");
			SceneBuilder.Set(tutorial, "_h2hStartTrigger", "StartHeadToHead");
			SceneBuilder.Set(tutorial, "_gameType", GameType.H2H);
			tutorial.gameObject.AddComponent<Button>();
			var steps = Controller(tutorial, "LobbyTutorialSteps");
			steps.State("Wait").To("Loading", "Start").To("Checkpoint", "Checkpoint");
			// A resumed tutorial goes from its saved step, the profile button's or the game's, once the game is loaded as a start does.
			var resume = steps.State("Checkpoint").transitions;
			resume.Add(new AnimatorTransition { destination = "Loading", intParameter = "CheckpointState", intValue = Animator.StringToHash("Profile") });
			resume.Add(new AnimatorTransition { destination = "SelectGame", trigger = "GameLoaded", intParameter = "CheckpointState", intValue = Animator.StringToHash("SelectGame") });
			steps.State("Loading").To("Profile", "GameLoaded");
			steps.State("Profile", Make<Checkpoint>(), Make<ButtonGuide>(b => SceneBuilder.Set(b, "_buttonName", "_profileButton"))).To("SelectGame", "Next");
			steps.State("SelectGame", Make<Checkpoint>(), Make<SelectGameGuide>(b => { SceneBuilder.Set(b, "_gameType", GameType.H2H); SceneBuilder.Set(b, "_highlightedBackground", Placeholder.Prefab("HighlightedBackground")); })).To("StartGame", "Next");
			steps.State("StartGame", Make<StartHeadToHeadGame>()).To("Done", "Next");
			steps.State("Done", Make<PassTutorial>());
		}

		/// <summary>
		/// The jackpot screen's animator, on the scene root: the match-ready entrance and another player's win each end
		/// with the animation event.
		/// </summary>
		public static void JackpotScreen(Component screen)
		{
			foreach (var trigger in new[] { "_matchReadyTrigger", "_anotherPlayerWinTrigger", "_jackpotUpdatedTrigger", "_tintScreenTrigger" }) SceneBuilder.Set(screen, trigger, trigger.Substring(1));
			var root = screen.transform.root;
			var controller = Controller(root, "JackpotScreen");
			SceneBuilder.Set(screen, "_animator", root.GetComponent<Animator>());
			controller.State("Wait").To("Entrance", "matchReadyTrigger");
			controller.State("Entrance").To("Game", null, 1f);
			controller.State("AnotherPlayerWin").To("AnotherPlayerWinShown", null, 2f);
			foreach (var end in new[] { controller.State("Game"), controller.State("AnotherPlayerWinShown") })
			{
				end.eventFunction = "FireAnimatorEvent";
				end.eventArgument = GameplayContextView.AnimatorEventType.AnimationComplete;
				end.To("AnotherPlayerWin", "anotherPlayerWinTrigger");
			}
		}

		private static RuntimeAnimatorController Controller(Component owner, string name)
		{
			var animator = owner.GetComponent<Animator>() ?? owner.gameObject.AddComponent<Animator>();
			var controller = new RuntimeAnimatorController { name = name };
			animator.runtimeAnimatorController = controller;
			return controller;
		}

		private static T Make<T>(System.Action<T> setup = null) where T : StateMachineBehaviour
		{
			var behaviour = ScriptableObject.CreateInstance<T>();
			if (setup != null) setup(behaviour);
			return behaviour;
		}
	}
}
