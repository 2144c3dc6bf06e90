using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.service.ftue;
using strange.extensions.context.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.preloader
{
	/// <summary>
	/// Root of the Preloader scene: starts the preloader context when the scene wakes. The
	/// serialized fields name the gameplay tutorial and the scenes preloaded in the background
	/// once the first scene is shown, in order.
	/// </summary>
	public class PreloaderScreenView : ContextView
	{
		[SerializeField] private Scene[] _scenePreloadingOrder =
		{
			Scene.Lobby,
			Scene.JackpotLobby,
			Scene.JackpotGameplay,
			Scene.HeadToHeadGameplay,
			Scene.TournamentLobby,
			Scene.TournamentGameplay
		};

		[SerializeField] private string _gameplayTutorialName = TutorialType.GameplayTutorial.ToString();

		public IEnumerable<string> ScenePreloadingOrder
		{
			get { return _scenePreloadingOrder.Select(s => s.ToString()).ToList(); }
		}

		public string GameplayTutorialName
		{
			get { return _gameplayTutorialName; }
		}

		public void Awake()
		{
			context = new PreloaderContext(this, true);
			context.Start();
		}
	}
}
