// The host's stand-in for what the lobby scene and its prefabs hold beyond blank fields: the canvas scaler and the
// lobby tutorial's name, the carousel's slot and button prefabs, the bonus panel's texts, the leaderboard's list, and
// the UI events the popups and the settings menu wire to their views (the leaderboard's and gifts' tabs, the main toggle).
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.common.collection;
using com.telrania.dice.legends.view.gifts;
using com.telrania.dice.legends.view.leaderboard;
using com.telrania.dice.legends.view.lobby.gameselector;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class LobbyScene
	{
		/// <summary>The lobby's canvas, scaled from a landscape reference resolution.</summary>
		public static void Screen(Component lobby)
		{
			SceneBuilder.Set(lobby, "_tutorialName", "LobbyTutorial");
			lobby.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
		}

		/// <summary>
		/// The carousel, as wide as the screen: its scrolled row of 400 wide slots stretches across it, and one button
		/// prefab per game type.
		/// </summary>
		public static void Carousel(Component carousel)
		{
			((RectTransform)carousel.transform).sizeDelta = new Vector2(608, 600);
			var row = (RectTransform)SceneBuilder.Child(carousel, "_buttonsContainer", typeof(RectTransform));
			row.anchorMin = Vector2.zero;
			row.anchorMax = Vector2.one;
			row.gameObject.AddComponent<HorizontalLayoutGroup>();
			SceneBuilder.Set(carousel, "_buttonsContainer", row);
			var slot = SceneBuilder.MakePrefab(typeof(GameTemplateContainer), "GameTemplateContainer", 1);
			slot.gameObject.AddComponent<LayoutElement>().preferredWidth = 400;
			SceneBuilder.Set(carousel, "_gameTemplateContainerPrefab", slot.gameObject);
			SceneBuilder.Set(carousel, "_gameTemplateButtonPrefabs", new[] { GameType.H2H, GameType.TOURNAMENT, GameType.JACKPOT }.Select(type =>
			{
				var button = SceneBuilder.MakePrefab(typeof(GameTemplateButton), type + "Button", 1);
				SceneBuilder.Set(button, "_gameType", type);
				return button.gameObject;
			}).ToArray());
			SceneBuilder.Set(carousel, "_jackpotUpdateTimeInterval", 5f);
		}

		/// <summary>A game button: its background, the header goes under its icon container; a locked game hangs a lock.</summary>
		public static void TemplateButton(Component button)
		{
			SceneBuilder.Child(button, "Background");
			SceneBuilder.Set(button, "_iconContainer", SceneBuilder.Child(button, "_iconContainer"));
			SceneBuilder.Set(button, "_lockPrefab", SceneBuilder.MakePrefab(typeof(Lock), "Lock", 2).gameObject);
		}

		public static void BonusPanel(Component panel)
		{
			SceneBuilder.Set(panel, "_bonusAvailableText", "COLLECT");
			SceneBuilder.Set(panel, "_bonusUnavailableText", "NEXT BONUS {0}");
		}

		/// <summary>The leaderboard popup's list, and its friends and all-players tabs: the second on, the first changing the filter.</summary>
		public static void Leaderboard(Component popup)
		{
			SceneBuilder.Set(popup, "_playerList", SceneBuilder.Child(popup, "_playerList", typeof(LeaderboardScrollableListView), 1));
			var tabs = Tabs(popup, "_toggleFriends", "_toggleAll");
			SceneBuilder.Set(tabs[1], "_isOn", true);
			UnityEventTools.AddPersistentListener(tabs[0].onValueChanged, ((LeaderboardView)popup).ChangeFilter);
		}

		/// <summary>The gifts popup's send and collect tabs, each showing its list.</summary>
		public static void Gifts(Component popup)
		{
			var view = (GiftsDialogView)popup;
			var tabs = Tabs(popup, "ToggleSend", "ToggleCollect");
			UnityEventTools.AddVoidPersistentListener(tabs[0].onValueChanged, view.SetSendGifts);
			UnityEventTools.AddVoidPersistentListener(tabs[1].onValueChanged, view.SetCollectGifts);
		}

		/// <summary>The settings menu's main toggle, beside the menu, opens and closes it.</summary>
		public static void Menu(Component menu)
		{
			var toggle = (Toggle)SceneBuilder.Child(menu.transform.parent, "_mainToggleButton", typeof(Toggle));
			SceneBuilder.Set(menu, "_mainToggleButton", toggle);
			UnityEventTools.AddPersistentListener(toggle.onValueChanged, menu.gameObject.SetActive);
		}

		/// <summary>Tab toggles in one group, set on the owner's fields of their names.</summary>
		private static Toggle[] Tabs(Component owner, params string[] fields)
		{
			var group = (ToggleGroup)SceneBuilder.Child(owner, "Tabs", typeof(ToggleGroup));
			return fields.Select(field =>
			{
				var toggle = (Toggle)SceneBuilder.Child(group, field, typeof(Toggle));
				SceneBuilder.Set(toggle, "_group", group);
				SceneBuilder.Set(owner, field, toggle);
				return toggle;
			}).ToArray();
		}

		public static void PlayerList(Component list)
		{
			List(list, typeof(LeaderboardItemView));
		}

		/// <summary>A scrolling player list: rows of 90 made by a factory under its scrolled content.</summary>
		public static void List(Component list, System.Type row)
		{
			var rows = (RectTransform)SceneBuilder.Child(list, "_container");
			SceneBuilder.Set(list, "_container", rows);
			list.GetComponent<ScrollRect>().content = rows;
			list.gameObject.AddComponent<GameObjectFactory>();
			var collection = list.GetComponent<PlayerCollection>();
			SceneBuilder.Set(collection, "_userContainer", rows);
			var prefab = SceneBuilder.MakePrefab(row, "Row", 2);
			prefab.gameObject.AddComponent<LayoutElement>().preferredHeight = 90;
			SceneBuilder.Set(collection, "_userContainerPrefab", prefab.gameObject);
		}
	}
}
