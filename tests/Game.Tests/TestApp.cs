using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.gameplay.components;
using com.telrania.dice.legends.view.lobby.gameselector;
using com.telrania.dice.legends.view.lobby;
using com.telrania.dice.legends.view.lobby.userbar;
using com.telrania.dice.legends.view.pp;
using LocalServer;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Starts the program from its ApplicationRoot the way the host does, on a new persistent folder and the stand-in's
	/// data, and runs its frames. The engine, the contexts and the stand-in server are process-wide, so tests run one at a time.
	/// </summary>
	public static class TestApp
	{
		/// <summary>
		/// The stand-in's data with both tutorials passed, so that a start goes on to the lobby; a test of a first start's
		/// tutorials gives the not-passed answer with DataWith.
		/// </summary>
		public static readonly string ServerData = Copy(Path.Combine(AppContext.BaseDirectory, "server-data"),
			"client/api/client/profile/tutorial.GET.json", "{ \"status\": \"GameplayTutorial,LobbyTutorial\" }");

		/// <summary>A copy of the stand-in's data with some files replaced (path relative to the data folder, then content).</summary>
		public static string DataWith(params string[] pathsAndContents)
		{
			return Copy(ServerData, pathsAndContents);
		}

		private static string Copy(string source, params string[] pathsAndContents)
		{
			var folder = NewFolder();
			foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
			{
				var target = Path.Combine(folder, Path.GetRelativePath(source, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target);
			}
			for (int i = 0; i + 1 < pathsAndContents.Length; i += 2)
			{
				var target = Path.Combine(folder, pathsAndContents[i]);
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				if (pathsAndContents[i + 1] == null) File.Delete(target);
				else File.WriteAllText(target, pathsAndContents[i + 1]);
			}
			return folder;
		}

		public static string NewFolder()
		{
			var folder = Path.Combine(Path.GetTempPath(), "dice-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>
		/// Starts the program. persistentData is the device's storage: a new folder is a fresh install, the folder of an
		/// earlier start is the next start. login is the player's choice on the login screen (guest, facebook, none);
		/// scene and keyboard are the host's --scene and --console (the keyboard's lines).
		/// </summary>
		public static string Start(string serverData = null, string persistentData = null, string login = "none", string scene = null, TextReader keyboard = null)
		{
			PlayerLoop.Reset();
			OnePF.OpenIAB.ResetTestPurchases();
			strange.extensions.context.impl.Context.Reset();
			GameServerStandIn.Stop();
			GameServerStandIn.Reset();
			persistentData = persistentData ?? NewFolder();
			Host.Program.Start(persistentData, serverData ?? ServerData, login, scene, keyboard);
			ScenesLoaded.Clear();
			SceneManager.sceneLoaded += (scene, mode) => ScenesLoaded.Add(scene.name);
			return persistentData;
		}

		/// <summary>Starts the program, logs in and waits for the lobby's start chain to end (the gifts state); gives the lobby context's binder.</summary>
		public static IInjectionBinder StartInLobby(string serverData = null, string persistentData = null, string login = "guest")
		{
			Start(serverData, persistentData, login);
			Assert.True(RunUntil(() => Asked("GetDailyGiftRequest")));
			return ((MVCSContext)Find<LobbyScreenView>().context).injectionBinder;
		}

		/// <summary>Runs frames of 1/30 s until the condition holds; HTTP answers come on other threads, so frames keep pace with them.</summary>
		public static bool RunUntil(Func<bool> condition, double seconds = 20)
		{
			var clock = Stopwatch.StartNew();
			while (!condition())
			{
				if (clock.Elapsed.TotalSeconds > seconds) return false;
				PlayerLoop.RunFrame(1f / 30f);
				Thread.Sleep(2);
			}
			return true;
		}

		public static void RunFor(double seconds)
		{
			RunUntil(() => false, seconds);
		}

		/// <summary>The scenes loaded since the last start, in order.</summary>
		public static readonly List<string> ScenesLoaded = new List<string>();

		public static string ActiveScene
		{
			get { return SceneManager.GetActiveScene().name; }
		}

		public static bool Asked(string requestBodyClass)
		{
			return GameServerStandIn.Requests.Any(r => r.BodyClass == requestBodyClass || (r.BodyClass ?? "").EndsWith("." + requestBodyClass));
		}

		/// <summary>What the context of a scene's root view hands out for a type (and name).</summary>
		public static T Instance<T>(Component contextView, object name = null)
		{
			var binder = ((strange.extensions.context.impl.MVCSContext)((strange.extensions.context.impl.ContextView)contextView).context).injectionBinder;
			return name == null ? binder.GetInstance<T>() : binder.GetInstance<T>(name);
		}

		/// <summary>The player's tap on table dice, as the host plays it.</summary>
		public static void Keep(params int[] faces)
		{
			var table = Find<TableView>();
			foreach (var face in faces)
			{
				Host.Program.TouchDice(table, table.GetDice().First(d => d.gameObject.activeSelf && d.Face == face));
			}
		}

		/// <summary>The player's tap on the lobby carousel's game of the type, once the carousel shows it; only an interactable button takes it.</summary>
		public static void TapGame(GameType type)
		{
			GameTemplateButton game = null;
			Assert.True(RunUntil(() => Find<MainLobbyScrollView>() != null
				&& (game = Find<MainLobbyScrollView>().GetComponentsInChildren<GameTemplateButton>().FirstOrDefault(b => b.GameTemplate.GameType == type)) != null));
			var button = Host.SceneBuilder.Get<Button>(game, "_button");
			Assert.True(button.interactable, type + " is not interactable");
			button.onClick.Invoke();
		}

		/// <summary>The player's tap on a view's button once the view shows; a popup takes its buttons once it has shown.</summary>
		public static void Tap<T>(string button) where T : Component
		{
			Assert.True(RunUntil(() => Find<T>() != null));
			RunFor(0.2);
			Host.SceneBuilder.Get<Button>(Find<T>(), button).onClick.Invoke();
		}

		/// <summary>The player's tap on the user bar's coins button, which opens the payment page.</summary>
		public static void OpenPaymentPage()
		{
			Host.SceneBuilder.Get<Button>(Find<UserBar>(), "_getChipsButton").onClick.Invoke();
		}

		/// <summary>The player's tap on the buy of the payment page's first option (sku chips_1000), once the page shows it.</summary>
		public static void TapBuy()
		{
			PaymentItemView item = null;
			Assert.True(RunUntil(() => (item = UnityEngine.Object.FindObjectsOfType<PaymentItemView>().FirstOrDefault(i => i.Item.Sku == "chips_1000")) != null));
			Host.SceneBuilder.Get<Button>(item, "_buttonBuy").onClick.Invoke();
		}

		public static T Find<T>() where T : UnityEngine.Object
		{
			return UnityEngine.Object.FindObjectOfType<T>();
		}
	}
}
