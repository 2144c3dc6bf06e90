/*
 * Builds the root dependency-injection context that boots the game: it registers values taken from
 * the root view, then binds commands, models, services and signals for this context and any child
 * context. When the context starts, a one-time sequence of commands checks connectivity, loads the
 * network config, checks for maintenance and the client version, and then loads the preloader
 * scene. Most models and services are lazily created singletons shared across contexts. Signals
 * are bound as pre-built instances, so every context that injects one gets the same object to
 * dispatch on or listen to.
 */
using System.Reflection;
using com.telrania.dice.legends.controller.application;
using com.telrania.dice.legends.controller.common;
using com.telrania.dice.legends.controller.debug;
using com.telrania.dice.legends.controller.network;
using com.telrania.dice.legends.controller.preloader;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.audio;
using com.telrania.dice.legends.model.challenge;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.ftue;
using com.telrania.dice.legends.model.inapps;
using com.telrania.dice.legends.model.inapps.api;
using com.telrania.dice.legends.model.leaderboard;
using com.telrania.dice.legends.model.lobby;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.login;
using com.telrania.dice.legends.model.serialization;
using com.telrania.dice.legends.model.user;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.assetmanagement;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.bonus.api;
using com.telrania.dice.legends.service.bonus.impl;
using com.telrania.dice.legends.service.deeplink;
using com.telrania.dice.legends.service.ftue;
using com.telrania.dice.legends.service.gift;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.lobby.impl;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.network.impl;
using com.telrania.dice.legends.service.network.requsetbuilder;
using com.telrania.dice.legends.service.notification.api;
using com.telrania.dice.legends.service.notification.impl;
using com.telrania.dice.legends.service.payments;
using com.telrania.dice.legends.service.payments.api;
using com.telrania.dice.legends.service.persistentstorageproxy.api;
using com.telrania.dice.legends.service.persistentstorageproxy.impl;
using com.telrania.dice.legends.service.restclient;
using com.telrania.dice.legends.service.restservice;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.service.userservice.impl;
using com.telrania.dice.legends.service.userservice.platform;
using com.telrania.dice.legends.view.analytics.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.preloader.components;
using UnityEngine;
using Sfs2X.Protocol.Serialization;
using UnityEngine.SocialPlatforms;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;

namespace com.telrania.dice.legends
{
	/// <summary>
	/// Root MVCS context for the application; every binding made here is marked cross-context, so
	/// child contexts created for later scenes resolve the same instances.
	/// </summary>
	public sealed class ApplicationContext : MVCSContext
	{
		/// <summary>
		/// Takes its bindings from the root view's serialized fields and sets process-wide engine
		/// and runtime settings.
		/// </summary>
		public ApplicationContext( ApplicationRoot view, bool autoMapping )
			: base( view, autoMapping )
		{
			// The root view itself serves as the coroutine runner, so injected classes that are
			// not components can still start coroutines through it.
			injectionBinder.Bind<ICoroutineManager>().ToValue( view ).CrossContext();
			injectionBinder.Bind<IAnalyticsTracker>().ToValue( view.AppsFlyerTracker ).CrossContext();
			// Named binding: only injection points that ask for Variable.DefaultUserImage receive
			// this texture, and a plain Texture2D request is unaffected.
			injectionBinder.Bind<Texture2D>()
				.ToName( Variable.DefaultUserImage )
				.ToValue( view.DefaultUserImage )
				.CrossContext();
			// Binding a bare string is only usable by name, so Variable.CommonAssetBundle is the
			// key that consumers must ask for.
			injectionBinder.Bind<string>()
				.ToName( Variable.CommonAssetBundle )
				.ToValue( view.CommonAssetBundleName )
				.CrossContext();

			// Lets the screen dim and sleep according to the operating system setting instead of
			// keeping it always on.
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			// Stores the asset bundle platform folder once, derived from the running Unity
			// platform, so later asset requests can build paths from it.
			RuntimeConfig.CurrentPlatform = AssetProviderContext.GetPlatformFolderForAssetBundles( Application.platform );
			// The texture quality tier is chosen from the screen size at startup and kept as a
			// string; it is not recomputed if the resolution changes later.
			RuntimeConfig.CurrentQuality = new TextureQuality().GetQuality( Screen.width, Screen.height ).ToString();

			// Points the SmartFox data serializer at the assembly that contains this code, so it
			// looks up the game's types there when it deserializes.
			DefaultSFSDataSerializer.RunningAssembly = Assembly.GetExecutingAssembly();

			// Unity's asset bundle cache limit is set in bytes, so 100000000 caps cached bundles
			// at about 100 MB.
			UnityEngine.Caching.maximumAvailableDiskSpace = 100000000;
		}

		/// <summary>
		/// Runs after all bindings are mapped; the base call comes first so the framework finishes
		/// its own setup before the frame rate is capped at 30.
		/// </summary>
		protected override void postBindings()
		{
			base.postBindings();
			Application.targetFrameRate = 30;
		}

		/// <summary>
		/// Keys for the named bindings made in the constructor; other contexts also use them to
		/// look up those values.
		/// </summary>
		public enum Variable
		{
			DefaultUserImage,
			CommonAssetBundle
		}

		/// <summary>
		/// The preloader popup is the only view mediated here; command, model, service and signal
		/// bindings follow.
		/// </summary>
		protected override void mapBindings()
		{
			mediationBinder.Bind<PreloaderPopupView>().ToMediator<PreloaderPopupMediator>();
			
			MapCommands();
			MapModel();
			MapServices();
			MapSignals();
		}

		private void MapCommands()
		{
			// Fires when the context starts; InSequence runs each command only after the previous
			// one finishes, and a command that fails stops the rest, so the preloader scene is
			// never loaded if an earlier check fails. Once removes the binding after its first
			// run.
			commandBinder.Bind( ContextEvent.START ).To<CheckInternetConnectionCommand>()
				.To<LoadNetworkConfigCommand>()
				.To<CheckMaintenanceInConfigCommand>()
				.To<CheckLatestClientVersionCommand>()
				.To<LoadPreloaderSceneCommand>()
				.InSequence()
				.Once();
			// Keyed on the command type itself, so code elsewhere triggers it by that type instead
			// of by an event.
			commandBinder.Bind<DownloadUserImageCommand>().To<DownloadUserImageCommand>();
			// In sequence, the sharing permission request completes before the share command runs.
			commandBinder.Bind<FbShareOgCommand>()
				.InSequence()
				.To<FbRequestSharingPermission>()
				.To<FbShareOgCommand>();
			commandBinder.Bind<PreloadScenesInBackgroundCommand>().To<PreloadScenesInBackgroundCommand>();
			commandBinder.Bind<LoadDebugSceneCommand>().To<LoadDebugSceneCommand>();
		}

		/// <summary>
		/// Each signal is created here once and bound as a value, so a dispatcher in one context
		/// and listeners in another share the same instance.
		/// </summary>
		private void MapSignals()
		{
			injectionBinder.Bind<ApplicationSignal.LoadingProgress>()
				.ToValue( new ApplicationSignal.LoadingProgress() )
				.CrossContext();
			injectionBinder.Bind<ApplicationSignal.PreloadStart>()
				.ToValue( new ApplicationSignal.PreloadStart() )
				.CrossContext();
			injectionBinder.Bind<ApplicationSignal.PreloadComplete>()
				.ToValue( new ApplicationSignal.PreloadComplete() )
				.CrossContext();
			injectionBinder.Bind<ApplicationSignal.InternetConnectionError>()
				.ToValue( new ApplicationSignal.InternetConnectionError() )
				.CrossContext();
			injectionBinder.Bind<ApplicationSignal.LoadingError>()
				.ToValue( new ApplicationSignal.LoadingError() )
				.CrossContext();
			injectionBinder.Bind<ApplicationSignal.NewVersion>()
				.ToValue( new ApplicationSignal.NewVersion() )
				.CrossContext();
			injectionBinder.Bind<ApplicationSignal.MaintenanceMode>()
				.ToValue( new ApplicationSignal.MaintenanceMode() )
				.CrossContext();
			injectionBinder.Bind<ApplicationSignal.ConnectionLost>()
				.ToValue( new ApplicationSignal.ConnectionLost() )
				.CrossContext();
			injectionBinder.Bind<ApplicationSignal.ConnectionRestored>()
				.ToValue( new ApplicationSignal.ConnectionRestored() )
				.CrossContext();
			injectionBinder.Bind<SceneSignal.LoadSceneAsync>()
				.ToValue( new SceneSignal.LoadSceneAsync() )
				.CrossContext();
			injectionBinder.Bind<SceneSignal.LoadScene>().ToValue( new SceneSignal.LoadScene() ).CrossContext();
			injectionBinder.Bind<SceneSignal.UnloadScene>().ToValue( new SceneSignal.UnloadScene() ).CrossContext();
			injectionBinder.Bind<SoundSignal.MuteAudioChannel>()
				.ToValue( new SoundSignal.MuteAudioChannel() )
				.CrossContext();
			injectionBinder.Bind<SoundSignal.ReduceMusicVolume>()
				.ToValue( new SoundSignal.ReduceMusicVolume() )
				.CrossContext();
			injectionBinder.Bind<PopupSignal.ShowPopupSignal>()
				.ToValue( new PopupSignal.ShowPopupSignal() )
				.CrossContext();
			injectionBinder.Bind<PopupSignal.HidePopup>().ToValue( new PopupSignal.HidePopup() ).CrossContext();
			injectionBinder.Bind<PopupSignal.ShowPreloader>()
				.ToValue( new PopupSignal.ShowPreloader() )
				.CrossContext();
			injectionBinder.Bind<PopupSignal.HidePreloader>()
				.ToValue( new PopupSignal.HidePreloader() )
				.CrossContext();
			injectionBinder.Bind<GameplaySignal.GameFinished>()
				.ToValue( new GameplaySignal.GameFinished() )
				.CrossContext();
		}

		private void MapModel()
		{
			// ToSingleton creates each model on first request and hands the same instance to every
			// later injection in every context.
			injectionBinder.Bind<ApplicationState>().To<ApplicationState>().ToSingleton().CrossContext();
			injectionBinder.Bind<IInappsModel>().To<InappsModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<ILoginModel>().To<LoginModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<IUserModel>().To<UserModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<IPaymentPageModel>().To<PaymentPageModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<ILobbyModel>().To<LobbyModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<IGiftsModel>().To<GiftsModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<IFeatureModel>().To<FeatureModel>().ToSingleton().CrossContext();
			injectionBinder.Bind<ILeaderboardModel>().To<LeaderboardModel>().ToSingleton().CrossContext();
			// Without ToSingleton, each injection point receives its own new
			// AudioMixerStateMachine.
			injectionBinder.Bind<IAudioMixer>().To<AudioMixerStateMachine>().CrossContext();
			// Named by SerializationType.Json, so consumers must request the JSON serializer
			// explicitly.
			injectionBinder.Bind<ITextSerializer>()
				.ToName( SerializationType.Json )
				.To<JsonSerializer>()
				.CrossContext();
			// Each request builder is keyed by the generic interface closed over its own
			// RequestType enum, so a consumer asking for one service's builder gets exactly that
			// class; these builders are not singletons.
			injectionBinder.Bind<IRequestBuidler<AssetServiceRequestBuilder.RequestType>>()
				.To<AssetServiceRequestBuilder>()
				.CrossContext();
			injectionBinder.Bind<IRequestBuidler<CApiServiceRequestBuilder.RequestType>>()
				.To<CApiServiceRequestBuilder>()
				.CrossContext();
			injectionBinder.Bind<IRequestBuidler<ClientServiceRequestBuilder.RequestType>>()
				.To<ClientServiceRequestBuilder>()
				.CrossContext();
			injectionBinder.Bind<IRequestBuidler<CouponServiceRequestBuilder.RequestType>>()
				.To<CouponServiceRequestBuilder>()
				.CrossContext();
			injectionBinder.Bind<IRequestBuidler<InappServiceRequestBuilder.RequestType>>()
				.To<InappServiceRequestBuilder>()
				.CrossContext();
		}

		private void MapServices()
		{
			injectionBinder.Bind<ISfsSerializer<BaseCommand>>().To<BinarySerializer>().ToSingleton().CrossContext();
			injectionBinder.Bind<IDeepLinkService>().To<DeepLinkService>().ToSingleton().CrossContext();
			// Bound by runtime Type under the name PlayerType.Me, so only injections naming that
			// player type receive this user proxy.
			injectionBinder.Bind( typeof( ISfsUserProxy<GameUserVariable> ) ).To(
				typeof( SmartFoxUserProxy<GameUserVariable>
					) ).ToName( PlayerType.Me ).ToSingleton().CrossContext();
			injectionBinder.Bind<IRestService>().To<RestService>().ToSingleton().CrossContext();
			injectionBinder.Bind<IRestClient>().To<RestClient>().ToSingleton().CrossContext();
			injectionBinder.Bind<IGameServer>().To<SmartFoxProxy>().ToSingleton().CrossContext();
			// ToValue constructs the watchdog immediately while bindings are mapped, unlike the
			// singletons, which are created on first use.
			injectionBinder.Bind<IWatchDogService>().ToValue( new WatchDogService() ).CrossContext();
			injectionBinder.Bind<IPlatformFactory>().To<PlatformFactory>().ToSingleton().CrossContext();
			// One binding under three interfaces yields a single SocialPlatform instance, so the
			// proxy, notifier and platform views all observe the same state.
			injectionBinder.Bind<ISocialPlatformProxy>()
				.Bind<ISocialPlatformNotifier>()
				.Bind<ISocialPlatform>()
				.To<service.userservice.platform.SocialPlatform>()
				.ToSingleton()
				.CrossContext();
			injectionBinder.Bind<IAssetProvider>().To<AssetProvider>().ToSingleton().CrossContext();
			injectionBinder.Bind<IAssetBundleProxy>().To<AssetBundleProxy>().ToSingleton().CrossContext();
			injectionBinder.Bind<ITutorialState>().To<TutorialState>().ToSingleton().CrossContext();
			injectionBinder.Bind<ITutorialService>().To<TutorialService>().ToSingleton().CrossContext();
			// The bonus service and bonus state share one instance, so state read through
			// IBonusState reflects changes made through IBonusService.
			injectionBinder.Bind<IBonusService>().Bind<IBonusState>().To<BonusService>().ToSingleton().CrossContext();
			injectionBinder.Bind<IUserService>().To<UserService>().ToSingleton().CrossContext();
			injectionBinder.Bind<IGiftService>().To<GiftService>().ToSingleton().CrossContext();
			injectionBinder.Bind<ILobbyService>().To<LobbyService>().ToSingleton().CrossContext();
			injectionBinder.Bind<IPersistentStorage<DataKey>>().To<PersistentStorageProxy>().ToSingleton().CrossContext();
			injectionBinder.Bind<INotificationService>().To<NotificationService>().ToSingleton().CrossContext();
			injectionBinder.Bind<IPaymentsService>().To<PaymentsService>().ToSingleton().CrossContext();
			injectionBinder.Bind<IBackgroundPreloader>().To<BackgroundPreloader>().ToSingleton().CrossContext();
			// Exposes the cross-context injector itself, so injected classes can create and inject
			// objects at runtime with the shared bindings.
			injectionBinder.Bind<IInjector>().ToValue( injectionBinder.CrossContextBinder.injector ).CrossContext();
			injectionBinder.Bind<IChallengeModel>().To<ChallengeModel>().ToSingleton().CrossContext();
		}
	}
}
