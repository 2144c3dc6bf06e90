using System.Collections.Generic;
using com.telrania.dice.legends.controller.application;
using com.telrania.dice.legends.controller.assetbundle;
using com.telrania.dice.legends.controller.common;
using com.telrania.dice.legends.controller.ftue;
using com.telrania.dice.legends.controller.network;
using com.telrania.dice.legends.controller.preloader;
using com.telrania.dice.legends.controller.social;
using com.telrania.dice.legends.model.preloader;
using com.telrania.dice.legends.Scripts.controller.application;
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace com.telrania.dice.legends.view.preloader
{
	/// <summary>
	/// Context of the Preloader scene. Its start chain readies the assets and signs in with the
	/// last used social platform; from there PreloaderState takes over and dispatches the login,
	/// user state and scene preload commands bound here.
	/// </summary>
	public class PreloaderContext : MVCSContext
	{
		/// <summary>
		/// Names of the bindings of common types taken from the scene's view.
		/// </summary>
		public enum Variable
		{
			ScenePreloadingOrder,
			GameplayTutorialName
		}

		/// <summary>
		/// The view's values are bound before mapBindings, so PreloaderState can inject them
		/// whenever it is first made.
		/// </summary>
		public PreloaderContext(PreloaderScreenView view, bool autoMapping) : base(view, autoMapping)
		{
			injectionBinder.Bind<IEnumerable<string>>()
				.ToName(Variable.ScenePreloadingOrder)
				.ToValue(view.ScenePreloadingOrder);
			injectionBinder.Bind<string>()
				.ToName(Variable.GameplayTutorialName)
				.ToValue(view.GameplayTutorialName);
		}

		protected override void mapBindings()
		{
			// One state per preloader run; the commands of this context share it.
			injectionBinder.Bind<PreloaderState>().To<PreloaderState>().ToSingleton();

			// Runs once and in order: disk space, the bundle manifest and the common bundle, then
			// the social sign-in. A command that fails stops the rest; a sign-in that fails or is
			// canceled sends PreloaderState to the login scene.
			commandBinder.Bind(ContextEvent.START)
				.To<CheckFreeSpaceBeforeLaunch>()
				.To<LoadAssetBundleManifestCommand>()
				.To<PreloadCommonAssetBundleCommand>()
				.To<SelectDefaultSocialCommand>()
				.To<LoginSocialPlatformCommand>()
				.InSequence()
				.Once();

			// Dispatched by PreloaderState on the cross-context dispatcher.
			commandBinder.Bind<LoginClientServiceCommand>().To<LoginClientServiceCommand>();
			commandBinder.Bind<LoadTutorialStateCommand>().To<LoadTutorialStateCommand>();
			commandBinder.Bind<RequestUserStateCommand>().To<RequestUserStateCommand>();
			commandBinder.Bind<PreloadSceneCommand>().To<PreloadSceneCommand>();
		}

		/// <summary>
		/// PreloaderState is made before the start chain runs, so it listens to the sign-in from
		/// the first event on.
		/// </summary>
		protected override void postBindings()
		{
			base.postBindings();
			injectionBinder.GetInstance<PreloaderState>();
		}
	}
}
