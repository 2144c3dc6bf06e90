/*
 * End-to-end tests that start the whole app through TestApp, either plainly, in the lobby, in a
 * named scene, with a data folder, with a reused persistent-data folder or with typed keyboard
 * input. Each test then drives views by hand, for example by clicking toggles or invoking button
 * events, and advances frames with RunUntil and RunFor. It then checks what the app left behind:
 * recorded analytics events, the audio mixer's snapshot, the HTTP requests and sessions recorded
 * by GameServerStandIn, console text, the order of loaded scenes, and the popups found in the
 * scene.
 */
using System.IO;
using System.Linq;
using com.telrania.dice.legends;
using com.telrania.dice.legends.model.game.jackpot.halloffame;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.view.common.collection.api;
using com.telrania.dice.legends.view.gameplay.jackpot.topplayers;
using com.telrania.dice.legends.view.util.console;
using com.telrania.dice.legends.view.audio;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.notification;
using com.telrania.dice.legends.view.facebook;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.lobby;
using Host;
using LocalServer;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Audio, analytics, asset bundles, the overlay, cheats and debug, and the top-players test scene.</summary>
	public class CommonTests
	{
		/// <summary>
		/// Counts recorded events equal to the whole string, reading the static list under the same
		/// lock used wherever this class touches it.
		/// </summary>
		private static int Tracked(string appsFlyerEvent)
		{
			lock (AppsFlyer.TrackedEvents) return AppsFlyer.TrackedEvents.Count(e => e == appsFlyerEvent);
		}

		[Fact]
		public void EachAnalyticsEventIsSentOnceAndALevelUpOnlyForTheLevelsItCrosses()
		{
			// The event list is static, so it is cleared first; every count below then starts from
			// zero for this test.
			lock (AppsFlyer.TrackedEvents) AppsFlyer.TrackedEvents.Clear();
			var data = TestApp.DataWith();
			var binder = TestApp.StartInLobby(data);
			Assert.Equal(1, Tracked("guest_login"));
			Assert.Equal(1, Tracked("af_login"));
			// The lobby's profile load was a level-up from 1 to 1: no level crossed.
			Assert.Equal(0, AppsFlyer.TrackedEvents.Count(e => e.StartsWith("af_level_achieved")));

			// Only the exact text "level": 1 is replaced. If the file is formatted any other way,
			// the level stays 1 and the RunUntil below times out.
			var profile = Path.Combine(data, "client/api/client/profile.json");
			File.WriteAllText(profile, File.ReadAllText(profile).Replace("\"level\": 1", "\"level\": 5"));
			binder.GetInstance<IUserService>().UpdateUserProfile();
			// From 1 to 5 crosses the level-up triggers at 2 and 5, not the one at 10.
			Assert.True(TestApp.RunUntil(() => Tracked("af_level_achieved af_level=5") == 2));
			// Extra frames let any late event arrive, so a final count of 2 shows that no trigger
			// past level 5 fired.
			TestApp.RunFor(0.5);
			Assert.Equal(2, AppsFlyer.TrackedEvents.Count(e => e.StartsWith("af_level_achieved")));
		}

		[Fact]
		public void TheSettingsMenuMutesAndUnmutesTheChannelsWhichTheNextStartRestores()
		{
			// A fresh persistent-data folder; passing the same folder to the second start is what
			// carries the toggle states over.
			var device = TestApp.NewFolder();
			TestApp.StartInLobby(persistentData: device);
			var mixer = SceneBuilder.Get<AudioMixer>(TestApp.Find<DlAudioMixer>(), "_audioMixer");
			var menu = SceneBuilder.Get<ContextMenuView>(TestApp.Find<LobbyScreenView>(), "_dropdownMenu");
			// Opens the dropdown so its toggles can be read and set; both start on.
			menu.MainToggleButton.OnPointerClick(null);
			Assert.True(menu.MusicToggle.isOn && menu.SoundToggle.isOn);

			// The snapshot follows both toggles: music off alone gives MuteMusic, both off give
			// Mute, sound off alone gives MuteSound, and both on give Default.
			menu.MusicToggle.isOn = false;
			Assert.Equal("MuteMusic", mixer.CurrentSnapshot.name);
			menu.SoundToggle.isOn = false;
			Assert.Equal("Mute", mixer.CurrentSnapshot.name);
			menu.MusicToggle.isOn = true;
			Assert.Equal("MuteSound", mixer.CurrentSnapshot.name);
			menu.SoundToggle.isOn = true;
			Assert.Equal("Default", mixer.CurrentSnapshot.name);
			// Leaves music muted and sound on, the state the restart must restore.
			menu.MusicToggle.isOn = false;

			// The second start builds a new scene, so the mixer and the menu are looked up again.
			TestApp.StartInLobby(persistentData: device);
			Assert.Equal("MuteMusic", SceneBuilder.Get<AudioMixer>(TestApp.Find<DlAudioMixer>(), "_audioMixer").CurrentSnapshot.name);
			menu = SceneBuilder.Get<ContextMenuView>(TestApp.Find<LobbyScreenView>(), "_dropdownMenu");
			menu.MainToggleButton.OnPointerClick(null);
			Assert.False(menu.MusicToggle.isOn);
			Assert.True(menu.SoundToggle.isOn);
		}

		[Fact]
		public void TheSettingsMenusRulesAndAboutButtonsOpenTheirPopups()
		{
			var binder = TestApp.StartInLobby();
			var menu = SceneBuilder.Get<ContextMenuView>(TestApp.Find<LobbyScreenView>(), "_dropdownMenu");
			menu.MainToggleButton.OnPointerClick(null);
			Assert.True(menu.isActiveAndEnabled);
			menu.GameRulesButton.onClick.Invoke();
			// The rules button closes the menu itself, hiding its object and turning its toggle
			// off.
			Assert.False(menu.gameObject.activeSelf || menu.MainToggleButton.isOn);
			AnimatedDialog help = null;
			Assert.True(TestApp.RunUntil(() => (help = Object.FindObjectsOfType<AnimatedDialog>().FirstOrDefault(d => d.Name.StartsWith("HelpPopup"))) != null));
			TestApp.RunFor(0.2);
			help.GetComponentInChildren<Button>().onClick.Invoke();
			// A destroyed Unity object compares equal to null, so this waits until the help popup
			// is destroyed.
			Assert.True(TestApp.RunUntil(() => help == null));

			menu.MainToggleButton.OnPointerClick(null);
			menu.AboutButton.onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<AboutDialog>() != null));
			Assert.Equal("UserId " + binder.GetInstance<IUserModel>().UserId, SceneBuilder.Get<TMPro.TextMeshProUGUI>(TestApp.Find<AboutDialog>(), "_userId").text);
		}

		private static string[] SceneBundles()
		{
			// Keeps the last path segment of each recorded request when it starts with "scene_",
			// in request order.
			return GameServerStandIn.HttpRequests.Select(r => r.Path.Split('/').Last()).Where(b => b.StartsWith("scene_")).ToArray();
		}

		[Fact]
		public void TheManifestAndCommonBundleLoadFirstThenTheScenesPreloadInOrderOnceInTheCache()
		{
			var device = TestApp.Start();
			Assert.True(TestApp.RunUntil(() => SceneBundles().Length == 6));
			var paths = GameServerStandIn.HttpRequests.Select(r => r.Path).ToList();
			// Request order: the quality manifest comes before the common bundle, which comes
			// before the first scene bundle.
			Assert.True(paths.FindIndex(p => p.EndsWith("/quality/SD")) < paths.FindIndex(p => p.EndsWith("/SD/common")));
			Assert.True(paths.FindIndex(p => p.EndsWith("/SD/common")) < paths.FindIndex(p => p.EndsWith("/scene_lobby")));
			// The exact array checks both the preload order and that each scene bundle is
			// requested once.
			Assert.Equal(new[] { "scene_lobby", "scene_jackpotlobby", "scene_jackpotgameplay", "scene_headtoheadgameplay", "scene_tournamentlobby", "scene_tournamentgameplay" }, SceneBundles());

			// The next start on the device finds them all in its cache.
			TestApp.Start(persistentData: device, login: "guest");
			// Waiting for the daily-gift request gives the second start time to reach the lobby's
			// requests; no scene bundle request is recorded by then.
			Assert.True(TestApp.RunUntil(() => TestApp.Asked("GetDailyGiftRequest")));
			Assert.Empty(SceneBundles());
		}

		private static IInjectionBinder Root()
		{
			// The application root context's injection binder, where the cheat commands take
			// effect.
			return ((MVCSContext)TestApp.Find<ApplicationRoot>().context).injectionBinder;
		}

		private static string[] ConsoleOutput()
		{
			return SceneBuilder.Get<TMPro.TextMeshProUGUI>(TestApp.Find<ConsoleView>(), "_output").text.Split('\n');
		}

		[Fact]
		public void TheDebugConsoleOpenedFromTheLobbyRunsTheCheatCommandsTypedWithTheirArguments()
		{
			// Each keyboard line is typed as a console command. The bare server line lacks its
			// argument and is rejected.
			TestApp.Start(login: "guest", keyboard: new StringReader("levelup\nserver\nserver 127.0.0.1:9933\nclearcache\n"));
			Assert.True(TestApp.RunUntil(() => TestApp.Find<ConsoleView>() != null));
			var level = Root().GetInstance<IUserModel>().Level;
			Assert.True(TestApp.RunUntil(() => ConsoleOutput().Contains("> clearcache")));
			// Each command is echoed, then followed either by a Dispatched line or by the
			// argument-count message, which replaces the dispatch for the bare server.
			Assert.Equal(new[] { "Type help for the list of commands.", "> levelup", "Dispatched: levelup", "> server", "server takes 1 argument(s): Endpoint",
				"> server 127.0.0.1:9933", "Dispatched: server", "> clearcache", "Dispatched: clearcache" }, ConsoleOutput());
			Assert.True(TestApp.RunUntil(() => TestApp.Find<LevelUpNotificationView>() != null));
			Assert.Equal((level + 1).ToString(), SceneBuilder.Get<TMPro.TextMeshProUGUI>(TestApp.Find<LevelUpNotificationView>(), "_level").text);
			var server = Root().GetInstance<IGameServer>();
			// Two sessions mean the server command opened a second connection to the given
			// endpoint.
			Assert.True(TestApp.RunUntil(() => server.IsConnected && GameServerStandIn.Sessions.Count == 2));
			Assert.False(PlayerPrefs.HasKey("ActiveLoginType"));
		}

		[Fact]
		public void OnAFreshInstallTheConsoleOpensOnlyAfterTheLobbyTutorialAndItsRestartGoesOnInTheLobby()
		{
			// The server-data folder next to the test binaries gives a fresh install, so the lobby
			// tutorial runs first.
			TestApp.Start(Path.Combine(System.AppContext.BaseDirectory, "server-data"), login: "guest", keyboard: new StringReader("restart\n"));
			// The lobby tutorial's last step starts a head-to-head game, which the player leaves for the lobby.
			Assert.True(TestApp.RunUntil(() => TestApp.Asked("H2hSearchGameRequest"), 40));
			TestApp.RunFor(0.5);
			// Escape brings up the leave dialog; its yes button takes the player back to the
			// lobby.
			Input.SetKeyDown(KeyCode.Escape, true);
			SceneBuilder.Get<Button>(Shown<Dialog>(), "_yesButton").onClick.Invoke();
			// Waits until a Lobby load comes after the Debug scene, which is the console's
			// restart.
			Assert.True(TestApp.RunUntil(() => TestApp.ScenesLoaded.SkipWhile(s => s != "Debug").Contains("Lobby")));
			TestApp.RunFor(5);
			// The console opened only in the lobby the game led back to, and its restart started the lobby again.
			Assert.Equal(new[] { "Lobby", "Loading", "HeadToHeadGameplay", "Loading", "Lobby", "Loading", "Debug", "Loading", "Lobby" }, TestApp.ScenesLoaded.SkipWhile(s => s != "Lobby"));
			Assert.Equal("Lobby", TestApp.ActiveScene);
		}

		[Fact]
		public void TheTopPlayersTestSceneShowsItsGeneratedEntriesAndTheFirstPage()
		{
			TestApp.Start(scene: "Top100");
			Assert.True(TestApp.RunUntil(() => TestApp.Find<JackpotTopPlayersView>() != null));
			var view = TestApp.Find<JackpotTopPlayersView>();
			TestApp.RunFor(0.2);
			// The 8 generated entries and the first page of 10.
			Assert.Equal(18, view.UserContainers.Count);
		}

		/// <summary>
		/// Waits for the component to exist, then lets 0.2 seconds pass before returning it.
		/// </summary>
		private static T Shown<T>() where T : Component
		{
			Assert.True(TestApp.RunUntil(() => TestApp.Find<T>() != null));
			// A popup takes its buttons once it has shown.
			TestApp.RunFor(0.2);
			return TestApp.Find<T>();
		}

		[Fact]
		public void TheOverlayShowsPopupsAboveQueuedOrAfterEachOtherInOrder()
		{
			// Popups are requested by dispatching this signal taken from the lobby's injection
			// binder.
			var show = TestApp.StartInLobby().GetInstance<PopupSignal.ShowPopupSignal>();
			var first = new PopupData { AssetName = "Dialog", AssetBundleName = "prefabs", Payload = new Dialog.Settings("First", "", null) };
			show.Dispatch(first);
			var dialog = Shown<Dialog>();
			// The same request again opens nothing more.
			show.Dispatch(first);
			TestApp.RunFor(0.2);
			Assert.Single(Object.FindObjectsOfType<Dialog>());
			// FbSuccess is queued behind the open dialog, while FbConnect opens above it at once.
			show.Dispatch(new PopupData { AssetName = "FbSuccess", AssetBundleName = "prefabs", AppearMode = DialogContainer.AppearMode.Enqueue, Payload = new FbSuccessView.Settings(5, null) });
			show.Dispatch(new PopupData { AssetName = "FbConnect", AssetBundleName = "prefabs", AppearMode = DialogContainer.AppearMode.ShowAbove, Payload = new FbConnectView.Settings(null, null) });
			SceneBuilder.Get<Button>(Shown<FbConnectView>(), "_closeButton").onClick.Invoke();
			Assert.True(TestApp.RunUntil(() => TestApp.Find<FbConnectView>() == null));
			// Closing FbConnect does not release the queue: FbSuccess waits until the first dialog
			// itself is closed.
			Assert.Null(TestApp.Find<FbSuccessView>());
			Assert.True(dialog.IsActive);

			SceneBuilder.Get<Button>(dialog, "_okButton").onClick.Invoke();
			Assert.Contains("5", SceneBuilder.Get<TMPro.TextMeshProUGUI>(Shown<FbSuccessView>(), "_text").text);
		}
	}
}
