// The host's stand-in for what the jackpot scene and its prefabs hold beyond blank fields: the header's rules text, the
// hall of fame's and live feed's rows, the top-100 popup and the result dialog's sidebar.
using System;
using com.telrania.dice.legends.view.common.collection;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.jackpot;
using com.telrania.dice.legends.view.gameplay.jackpot.halloffame;
using com.telrania.dice.legends.view.gameplay.jackpot.topplayers;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.gameplay.jackpot.livefeed;
using UnityEngine;

namespace Host
{
	public static class JackpotScene
	{
		public static void Header(Component header)
		{
			SceneBuilder.Set(header, "_rulesText", "{0} points in {1} rounds");
		}

		/// <summary>The hall of fame: three winners' rows and the top-100 popup's name.</summary>
		public static void HallOfFame(Component view)
		{
			Rows(view, typeof(JackpotHallOfFameUser));
			SceneBuilder.Set(view, "_top100prefab", Widget.JackpotTop100);
		}

		public static void LiveFeed(Component view)
		{
			Rows(view, typeof(JackpotLiveFeedUser));
		}

		/// <summary>The top-100 popup: a dialog listing the winners, whose scrolling list asks the next page at its end.</summary>
		public static void TopPlayers(Component view)
		{
			view.gameObject.AddComponent<AnimatedDialog>();
			Rows(view, typeof(JackpotHallOfFameUser));
			SceneBuilder.Child(view, "_playerList", typeof(JackpotTopPlayersScrollableListView), 1);
		}

		/// <summary>The result dialog's right sidebar: the item challenge panel, or the live feed.</summary>
		public static void ResultDialog(Component dialog)
		{
			var challenge = SceneBuilder.MakePrefab(typeof(JackpotChallengeView), "_diceChallengePrefab", 1);
			SceneBuilder.Set(challenge, "_triggerIsComplete", "IsComplete");
			SceneBuilder.Set(challenge, "_triggerAnimateProgress", "AnimateProgress");
			SceneBuilder.Set(dialog, "_diceChallengePrefab", challenge.gameObject);
			SceneBuilder.Set(dialog, "_liveFeedPrefab", SceneBuilder.MakePrefab(typeof(JackpotLiveFeedView), "_liveFeedPrefab", 1).gameObject);
		}

		/// <summary>A player collection: rows made by a factory under a container.</summary>
		public static void Rows(Component collection, Type row)
		{
			collection.gameObject.AddComponent<GameObjectFactory>();
			SceneBuilder.Set(collection, "_userContainer", SceneBuilder.Child(collection, "_userContainer"));
			SceneBuilder.Set(collection, "_userContainerPrefab", SceneBuilder.MakePrefab(row, "Row", 2).gameObject);
		}
	}
}
