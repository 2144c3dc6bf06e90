// The host: does the engine's part for this game and no more. It sets the persistent data folder, starts the
// game-server stand-in and points the ConfigPath setting at it, creates the first scene's ApplicationRoot, answers each
// scene load by building that scene's objects, plays the player's choice on the login screen, and runs frames at 30 a
// second, printing the log, until stopped or for --seconds N. --scene NAME plays that scene on its own; --console opens
// the Debug scene's console once the lobby is idle with no tutorial running and types the lines of standard input into it.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using com.telrania.dice.legends;
using com.telrania.dice.legends.controller.debug;
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.ftue;
using com.telrania.dice.legends.view.ftue.lobby;
using com.telrania.dice.legends.view.gameplay.components;
using com.telrania.dice.legends.view.lobby.gameselector;
using com.telrania.dice.legends.view.login.components;
using com.telrania.dice.legends.view.util.console;
using LocalServer;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static class Program
	{
		private const float FrameTime = 1f / 30f;

		public static int Main(string[] args)
		{
			double seconds = double.PositiveInfinity;
			string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "dice-client");
			string login = "guest";
			string scene = null;
			bool console = false;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--console")
				{
					console = true;
					continue;
				}
				switch (i + 1 < args.Length ? args[i] : null)
				{
					case "--seconds": seconds = double.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
					case "--data": data = args[++i]; break;
					case "--login": login = args[++i]; break;
					case "--scene": scene = args[++i]; break;
					default: Console.Error.WriteLine("usage: host [--seconds N] [--data FOLDER] [--login guest|facebook|none] [--scene NAME] [--console]"); return 2;
				}
			}

			Start(data, Path.Combine(AppContext.BaseDirectory, "server-data"), login, scene, console ? Console.In : null);
			var clock = Stopwatch.StartNew();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; seconds = 0; };
			while (clock.Elapsed.TotalSeconds < seconds && !PlayerLoop.QuitRequested)
			{
				var frameStart = clock.Elapsed;
				PlayerLoop.RunFrame(FrameTime);
				var rest = TimeSpan.FromSeconds(FrameTime) - (clock.Elapsed - frameStart);
				if (rest > TimeSpan.Zero) Thread.Sleep(rest);
			}
			PlayerLoop.SendApplicationQuit();
			GameServerStandIn.Stop();
			Console.WriteLine("[host] stopped after " + clock.Elapsed.TotalSeconds.ToString("0.0") + " s in scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			return 0;
		}

		/// <summary>
		/// Everything up to the first frame; the tests start the program through it too. firstScene names a scene the engine
		/// plays on its own instead of the first scene; keyboard, when given, is typed into the Debug scene's console,
		/// which the debug build's trigger opens once the lobby is idle with no tutorial running.
		/// </summary>
		public static void Start(string persistentData, string serverData, string login, string firstScene = null, TextReader keyboard = null)
		{
			Directory.CreateDirectory(persistentData);
			Application.persistentDataPath = persistentData;
			GameServerStandIn.Start(serverData);
			Facebook.Unity.FacebookStandIn.Load(serverData);
			PlayerPrefs.SetString(DataKey.ConfigPath.ToString(), GameServerStandIn.ConfigUrl);
			PlayerPrefs.Save();
			Console.WriteLine("[host] data " + persistentData + ", network config " + GameServerStandIn.ConfigUrl);

			var consoleOpen = new ManualResetEventSlim();
			if (keyboard != null) new Thread(() => Type(keyboard, consoleOpen)) { IsBackground = true, Name = "keyboard" }.Start();
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
			{
				Console.WriteLine("[host] scene " + scene.name + " loaded");
				var root = SceneBuilder.BuildScene(scene.name);
				if (scene.name == "Login" && login != "none") TapLogin(root, login);
				if (scene.name == "TutorialJackpotGameplay" && login != "none") root.GetComponentInChildren<ControlsBar>().StartCoroutine(PlayTutorial(root));
				if (scene.name == "Lobby" && login != "none") ((MonoBehaviour)root).StartCoroutine(PlayLobbyTutorial(root.GetComponentInChildren<LobbyTutorialController>()));
				if (scene.name == "Lobby" && keyboard != null && !consoleOpen.IsSet) ((MonoBehaviour)root).StartCoroutine(OpenConsole(root));
				if (scene.name == "Debug" && keyboard != null)
				{
					consoleOpen.Set();
					((MonoBehaviour)root).StartCoroutine(ShowConsole(root.GetComponentInChildren<ConsoleView>()));
				}
			};
			Placeholder.AssetMaker = SceneBuilder.MakeAsset;
			if (firstScene != null) UnityEngine.SceneManagement.SceneManager.LoadScene(firstScene);
			else SceneBuilder.CreateApplicationRoot();
		}

		/// <summary>The debug build's trigger, once the lobby is idle with its games shown and no tutorial running: the Debug scene with its console.</summary>
		private static System.Collections.IEnumerator OpenConsole(Component lobby)
		{
			var application = UnityEngine.Object.FindObjectOfType<ApplicationRoot>();
			yield return new WaitUntil(() => lobby.GetComponentInChildren<GameTemplateButton>() != null && lobby.GetComponentInChildren<LobbyTutorialController>() == null
				&& application.ApplicationState.IsInState(ApplicationState.State.Idle));
			yield return new WaitForSeconds(1f);
			Console.WriteLine("[host] the debug trigger opens the console");
			var root = (MVCSContext)application.context;
			root.injectionBinder.GetInstance<IEventDispatcher>(ContextKeys.CONTEXT_DISPATCHER).Dispatch(typeof(LoadDebugSceneCommand));
		}

		/// <summary>The console's screen: each line it adds to its output is printed.</summary>
		private static System.Collections.IEnumerator ShowConsole(ConsoleView console)
		{
			var output = SceneBuilder.Get<TMPro.TextMeshProUGUI>(console, "_output");
			var shown = new string[0];
			while (true)
			{
				var lines = string.IsNullOrEmpty(output.text) ? new string[0] : output.text.Split('\n');
				// The output keeps its last lines: the lines shown before, less those it dropped, come first.
				int dropped = Enumerable.Range(0, shown.Length + 1).First(k => shown.Skip(k).SequenceEqual(lines.Take(shown.Length - k)));
				foreach (var line in lines.Skip(shown.Length - dropped)) Console.WriteLine("[console] " + line);
				shown = lines;
				yield return null;
			}
		}

		/// <summary>The lines typed on the keyboard, each with its Enter, handed to the engine once the console is open.</summary>
		private static void Type(TextReader keyboard, ManualResetEventSlim consoleOpen)
		{
			string line;
			while ((line = keyboard.ReadLine()) != null)
			{
				consoleOpen.Wait();
				Input.Type(line + "\n");
			}
		}

		/// <summary>The player's tap on the login screen, a second after it shows.</summary>
		private static void TapLogin(Component root, string login)
		{
			var buttons = root.GetComponentInChildren<LoginButtons>();
			var button = SceneBuilder.Get<Button>(buttons, login == "facebook" ? "_facebookLogin" : "_guestLogin");
			buttons.StartCoroutine(Tap(button));
		}

		/// <summary>
		/// The player's taps in the gameplay tutorial: Roll and Save when its steps enable them, the dice it highlights, then
		/// the result's button that the dialog joins to the tutorial's close (its replay slot).
		/// </summary>
		private static System.Collections.IEnumerator PlayTutorial(Component root)
		{
			var controls = root.GetComponentInChildren<ControlsBar>();
			var table = root.GetComponent<GameplayContextView>().TableView;
			TableDie[] highlighted = null;
			root.GetComponentInChildren<GameplayTutorial>().TableDiceHighlightRequested += (dice, delay) => highlighted = dice.Select(i => table.GetDice().ElementAt(i)).ToArray();
			yield return new WaitUntil(() => controls.ButtonRoll.interactable);
			yield return Tap(controls.ButtonRoll);
			yield return new WaitUntil(() => highlighted != null);
			yield return new WaitForSeconds(1f);
			foreach (var die in highlighted) TouchDice(table, die);
			yield return new WaitUntil(() => controls.ButtonSave.interactable);
			yield return Tap(SceneBuilder.Get<Button>(controls.ButtonSave, "_targetButton"));
			GameplayResultDialog result = null;
			yield return new WaitUntil(() => (result = UnityEngine.Object.FindObjectOfType<GameplayResultDialog>()) != null);
			yield return Tap(SceneBuilder.Get<Button>(result, "_replayButton"));
		}

		/// <summary>The player's taps in the lobby tutorial: each button it brings above its blocker, until it is gone.</summary>
		private static System.Collections.IEnumerator PlayLobbyTutorial(LobbyTutorialController tutorial)
		{
			var held = tutorial.transform.Cast<Transform>().ToList();
			while (tutorial != null)
			{
				Transform guided = null;
				yield return new WaitUntil(() => tutorial == null || (guided = tutorial.transform.Cast<Transform>().FirstOrDefault(t => !held.Contains(t) && t.GetComponentInChildren<Button>() != null)) != null);
				if (guided == null) yield break;
				held.Add(guided);
				yield return Tap(guided.GetComponentInChildren<Button>());
			}
		}

		/// <summary>A tap on a table die: the engine's raycast finds it and the table reports its touch.</summary>
		public static void TouchDice(TableView table, TableDie die)
		{
			Console.WriteLine("[host] the player taps the die " + die.Face);
			var touch = (Action<TableDie>)typeof(TableView).GetField("TouchDice", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(table);
			if (touch != null) touch(die);
		}

		private static System.Collections.IEnumerator Tap(Button button)
		{
			yield return new WaitForSeconds(1f);
			Console.WriteLine("[host] the player taps " + button.name);
			button.onClick.Invoke();
		}
	}
}
