// The host's stand-in for what the head-to-head scene and the dice assets hold beyond blank fields: the screen's
// animator whose entrance ends with its animation event, the opponent's player panel, the table's dice bones in a row, the
// kept-dice deck's 21 cells, and a dice style's table die and face sprites.
using System.Linq;
using com.telrania.dice.legends.Assets.Scripts.view.gameplay.common;
using com.telrania.dice.legends.view.common.collection;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.gameplay.common.components.deck;
using com.telrania.dice.legends.view.gameplay.common.components.userpanel;
using com.telrania.dice.legends.view.gameplay.components;
using com.telrania.dice.legends.view.headtohead.components;
using TMPro;
using UnityEngine;

namespace Host
{
	public static class H2HScene
	{
		/// <summary>The screen's animator, on the scene root: the match-ready entrance plays 3 s, then its animation event starts the game.</summary>
		public static void ScreenAnimator(Component screen)
		{
			SceneBuilder.Set(screen, "_matchReadyTrigger", "MatchReady");
			var root = screen.transform.root;
			var animator = root.GetComponent<Animator>() ?? root.gameObject.AddComponent<Animator>();
			var controller = new RuntimeAnimatorController { name = "H2HScreen" };
			animator.runtimeAnimatorController = controller;
			SceneBuilder.Set(screen, "_animator", animator);
			controller.State("Wait").To("Entrance", "MatchReady");
			controller.State("Entrance").To("Game", null, 3f);
			var game = controller.State("Game");
			game.eventFunction = "FireAnimatorEvent";
			game.eventArgument = GameplayContextView.AnimatorEventType.AnimationComplete;
		}

		/// <summary>The scene's second player panel is the opponent's.</summary>
		public static void PlayerPanel(Component panel)
		{
			if (panel.transform.parent.GetComponentsInChildren<PlayerPanelView>(true).Length > 1) SceneBuilder.Set(panel, "_playerIsMe", false);
		}

		/// <summary>The table's pool of dice and the six bones a roll puts them on.</summary>
		public static void Table(Component table)
		{
			SceneBuilder.Set(table, "_cup", SceneBuilder.Child(table, "_cup", typeof(Animator)).gameObject);
			table.gameObject.AddComponent<GameObjectFactory>();
		}

		public static void DiceController(Component controller)
		{
			SceneBuilder.Set(controller, "_bones", Enumerable.Range(1, 6).Select(i => Bone(controller, i)).ToArray());
			SceneBuilder.Set(controller, "_animationCount", 1);
		}

		/// <summary>A bone of the roll, in a row across the table.</summary>
		private static Transform Bone(Component controller, int index)
		{
			var bone = (Transform)SceneBuilder.Child(controller, "Bone" + index);
			bone.localPosition = new Vector3(index * 100, 0);
			return bone;
		}

		/// <summary>The deck: rows of 6, 5, 4, 3, 2 and 1 cells, a score label per row and the hint prefab.</summary>
		public static void Deck(Component deck)
		{
			deck.gameObject.AddComponent<GameObjectFactory>();
			SceneBuilder.Set(deck, "_dice", Enumerable.Range(1, 21).Select(i => (SelectedDiceView)SceneBuilder.Child(deck, "Die" + i, typeof(SelectedDiceView), 1)).ToArray());
			SceneBuilder.Set(deck, "_scoreLabels", Enumerable.Range(1, 6).Select(i => (TextMeshProUGUI)SceneBuilder.Child(deck, "Score" + i, typeof(TextMeshProUGUI))).ToArray());
			SceneBuilder.Set(deck, "_hintPrefab", SceneBuilder.MakePrefab(typeof(CombinationScoreHint), "_hintPrefab", 1).gameObject);
		}

		/// <summary>A dice style (the "Dice" asset of a dice bundle): a table die prefab and one sprite per face.</summary>
		public static GameplayDiceAsset Dice(string bundle)
		{
			var asset = ScriptableObject.CreateInstance<GameplayDiceAsset>();
			asset.name = bundle;
			SceneBuilder.Set(asset, "_tableDicePrefab", Placeholder.Prefab("TableDie", typeof(TableDie)));
			SceneBuilder.Set(asset, "_selectedDiceSprite", Enumerable.Range(1, 6).Select(i => Placeholder.Create<Sprite>("Face" + i)).ToArray());
			return asset;
		}
	}
}
