/*
 * Sets up the lobby scene's injection context and its scene root. LobbyScreenView creates a
 * LobbyContext in Awake and starts it in Start. The context binds the view's popup registry and
 * tutorial name, shared signals and services, view-to-mediator pairs, and command chains for
 * start-up, reconnect, Facebook logout, account merge and failed logins. The view then dispatches
 * the reconnect chain when the connection is lost, and processes coupon links at start and on
 * every resume.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.model.lobby.api;
using strange.extensions.context.impl;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.ftue.lobby;
using LobbyTutorial = com.telrania.dice.legends.view.ftue.lobby.LobbyTutorialController;
using com.telrania.dice.legends.service.inapps.api;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.payments;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.view.lobby.bottompanel;
using com.telrania.dice.legends.view.lobby.gameselector;
using com.telrania.dice.legends.model.lobby;
using com.telrania.dice.legends.view.lobby.userbar;
using com.telrania.dice.legends.service.bonus.api;
using com.telrania.dice.legends.controller.social;
using com.telrania.dice.legends.service.userservice.platform.facebook;
using com.telrania.dice.legends.view.audio;
using com.telrania.dice.legends.controller.network;
using com.telrania.dice.legends.view.ftue;
using com.telrania.dice.legends.controller.ftue;
using com.telrania.dice.legends.controller.lobby;
using com.telrania.dice.legends.controller.application;
using strange.extensions.mediation.impl;
using com.telrania.dice.legends.view.common;
using LobbyState = com.telrania.dice.legends.model.lobby.MainLobbyState;
using com.telrania.dice.legends.service.inapps;
using com.telrania.dice.legends.service.inapps.inappactions;
using com.telrania.dice.legends.view.inapps;
using com.telrania.dice.legends.controller.common;
using PopupSignals = com.telrania.dice.legends.view.overlay.PopupSignal;
using com.telrania.dice.legends.controller.deeplink;

namespace com.telrania.dice.legends.view.lobby
{
    public class LobbyContext : MVCSContext
    {
        /// <summary>
        /// Key for the named string binding, so an injection that asks for TutorialName receives
        /// the view's tutorial name rather than any other string.
        /// </summary>
        public enum VariableType
        {
            TutorialName
        }

        /// <summary>
        /// Binds values that only the scene view holds: its popup registry as IAssetRegistry and
        /// its tutorial name under the TutorialName key.
        /// </summary>
        public LobbyContext(LobbyScreenView view, bool autoMapping) : base(view, autoMapping)
        {
            injectionBinder.Bind<IAssetRegistry>().ToValue(view.PopupPrefabRegistry);
            injectionBinder.Bind<string>().ToName(VariableType.TutorialName).ToValue(view.TutorialName);
        }
        
        protected override void mapBindings()
        {
            // Start-up chain bound to the START event. InSequence runs the commands in the listed
            // order, so the internet check and server connection come before login, and login
            // comes before user state, features and lobby setup. Once limits the chain to a single
            // run.
            commandBinder.Bind(ContextEvent.START).InSequence()
                .To<CheckInternetConnectionCommand>()
                .To<ConnectGameServerCommand>()
                .To<LoginGameServerCommand>()
                .To<RequestUserStateCommand>()
                .To<RequestFeatureListCommand>()
                .To<SetupLobbyCommand>()
                .To<StartFacebookConnectServiceCommand>()
                .To<GetPaymentPageCommand>()
                .To<ActivatePaymentServiceCommand>()
                .To<RecoveryPurchasesCommand>()
                .To<RequestGiftsStateCommand>()
                .Once();
            
            // As singletons, the lobby state, in-app actions factory and in-app service are each
            // one instance shared by every injection in this context.
            injectionBinder.Bind<LobbyState>().To<LobbyState>().ToSingleton();
            injectionBinder.Bind<IInappActionsFactory>().To<InappActionsFactory>().ToSingleton();
            injectionBinder.Bind<IInappsService>().To<InappsService>().ToSingleton();
            
            // Each signal is bound to one instance created here, so every class injected with the
            // same signal type dispatches and listens on the same object.
            injectionBinder.Bind<LobbySignal.ScrollLobby>().ToValue(new LobbySignal.ScrollLobby());
            injectionBinder.Bind<LobbySignal.Setup>().ToValue(new LobbySignal.Setup());
            injectionBinder.Bind<LobbySignal.SelectGame>().ToValue(new LobbySignal.SelectGame());
            
            //FB CONNECT MANAGER
            injectionBinder.Bind<FacebookConnectFsm>().ToSingleton();
            injectionBinder.Bind<IFacebookConnectService>().To<FacebookConnectService>();
            
            // Each view type is paired with its mediator, which is created and injected when a
            // view of that type registers with the context.
            mediationBinder.Bind<InputListener>().ToMediator<LobbyInputMediator>();

            mediationBinder.Bind<LobbyBonusPanelView>().ToMediator<LobbyBonusPanelMediator>();

            mediationBinder.Bind<UserBar>().ToMediator<UserBarMediator>();
            mediationBinder.Bind<MainLobbyScrollView>().ToMediator<MainLobbyScrollMediator>();
            mediationBinder.Bind<GameTemplateButton>().ToMediator<GameTemplateButtonMediator>();
            mediationBinder.Bind<MegabonusDialogView>().ToMediator<MegabonusPopupMediator>();
            mediationBinder.Bind<LobbyBottomPanelView>().ToMediator<LobbyBottomPanelMediator>();

            mediationBinder.Bind<ContextMenuView>().ToMediator<ContextMenuMediator>();

            // The tutorial mediator is bound through the TutorialController abstraction, so it
            // receives the LobbyTutorialController view under that base type.
            mediationBinder.Bind<LobbyTutorial>().ToAbstraction<TutorialController>().ToMediator<LobbyTutorialMediator>();
            
            mediationBinder.Bind<DlAudioMixer>().ToMediator<AudioMixerMediator>();
            
            mediationBinder.Bind<DialogLayerView>().ToMediator<InappsLayerMediator>();
            mediationBinder.Bind<InappMessageView>().ToMediator<InappMessageMediator>();
            
            //FB
            commandBinder.Bind<FbLoginCommand>().To<FbLoginCommand>();
            commandBinder.Bind<FbSendNotificationCommand>().To<FbSendNotificationCommand>();
            // Logging out of Facebook falls back to a guest account. The chain logs out of the
            // server, selects guest, and runs fresh social, client and server logins. It then
            // reloads user state, rebuilds and scrolls the lobby, and fetches gifts and tutorial
            // state again.
            commandBinder.Bind<FbLogoutCommand>()
                .InSequence()
                .To<FbLogoutCommand>()
                .To<LogoutGameServerCommand>()
                .To<SocialSelectGuestCommand>()
                .To<LoginSocialPlatformCommand>()
                .To<LoginClientServiceCommand>()
                .To<LoginGameServerCommand>()
                .To<RequestUserStateCommand>()
                .To<SetupLobbyCommand>()
                .To<ScrollLobbyCommand>()
                .To<RequestGiftsStateCommand>()
                .To<LoadTutorialStateCommand>();
            commandBinder.Bind<FbShowReminderPopup>().To<FbShowReminderPopup>();
            commandBinder.Bind<FbInviteFriends>().To<FbInviteFriends>();
            commandBinder.Bind<StartGameWithCheckCoins>().To<StartGameWithCheckCoins>();
            
            // A purchase is followed in the same sequence by the Facebook reminder popup command.
            commandBinder.Bind<BuyCostItemCommand>()
                .InSequence()
                .To<BuyCostItemCommand>()
                .To<FbShowReminderPopup>();

            //RECONNECT
            commandBinder.Bind<ReconnectGameServerCommand>()
                .InSequence()
                .To<CheckInternetConnectionCommand>()
                .To<ConnectGameServerCommand>()
                .To<LoginClientServiceCommand>()
                .To<LoginGameServerCommand>()
                .To<RequestUserStateCommand>()
                .To<GetPaymentPageCommand>()
                .To<RequestGiftsStateCommand>();
            
            // Merging first switches the social platform to Facebook and logs in there, so the
            // merge command runs with a Facebook session. After that, the chain signs in to the
            // servers again and rebuilds lobby state as the logout chain does.
            commandBinder.Bind<FbMergeAccountCommand>()
                .InSequence()
                .To<SocialSelectFacebookCommand>()
                .To<LoginSocialPlatformCommand>()
                .To<FbMergeAccountCommand>()
                .To<LogoutGameServerCommand>()
                .To<LoginClientServiceCommand>()
                .To<LoginGameServerCommand>()
                .To<RequestUserStateCommand>()
                .To<SetupLobbyCommand>()
                .To<ScrollLobbyCommand>()
                .To<RequestGiftsStateCommand>()
                .To<LoadTutorialStateCommand>();
            
            // A failed or cancelled social login reverts the selected platform to guest before the
            // matching lobby handler command runs.
            commandBinder.Bind(LoginEvent.LoginFail)
                .InSequence()
                .To<SocialSelectGuestCommand>()
                .To<SocialLoginFailLobbyCommand>();
                
            commandBinder.Bind(LoginEvent.LoginCancel)
                .InSequence()
                .To<SocialSelectGuestCommand>()
                .To<SocialLoginCancelLobbyCommand>();
            
            // Pooled lets the command binder reuse instances of these commands instead of creating
            // a new one for every dispatch.
            commandBinder.Bind<LoadGameTemplatePageCommand>()
                .To<LoadGameTemplatePageCommand>().Pooled();
                
            commandBinder.Bind<FindGameTeplateLobbyIndexCommand>()
                .To<FindGameTeplateLobbyIndexCommand>().Pooled();
            
            commandBinder.Bind<ProcessCouponLinkCommand>()
                .To<ProcessCouponLinkCommand>();
        }
    }

    /// <summary>
    /// Scene root for the lobby. Its serialized registry and tutorial name feed the context it
    /// creates.
    /// </summary>
    public class LobbyScreenView : ContextView
    {
        [SerializeField] private AssetRegistry _popupPrefabRegistry;
        [SerializeField] private ContextMenuView _dropdownMenu;
        [SerializeField] private string _tutorialName;

        [Inject] public IWatchDogService WatchDog { get; set; }
        [Inject] public ILobbyModel LobbyModel { get; set; }
        [Inject(ContextKeys.CONTEXT_DISPATCHER)] public IEventDispatcher Dispatcher { get; set; }
        [Inject] public ApplicationSignal.ConnectionLost ConnectionLost { get; set; }

        public IAssetRegistry PopupPrefabRegistry { get { return _popupPrefabRegistry; } }

        public string TutorialName { get { return _tutorialName; } }

        public void Awake()
        {
            GoogleAnalytics.Client.SendScreenHit("Scene_Lobby");
            context = new LobbyContext(this, true);
        }

        public void Start()
        {
            // The context is started before the injected properties are read on the following
            // lines.
            context.Start();
            // Clears any game selected earlier each time the lobby starts.
            LobbyModel.SelectedGame = null;
            WatchDog.Start();
            // A lost connection raised anywhere in the app dispatches the reconnect chain through
            // Reconnect; OnDestroy removes this listener.
            ConnectionLost.AddListener(Reconnect);
            Dispatcher.Dispatch(typeof(ProcessCouponLinkCommand));
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            // pauseStatus is false when the app returns to the foreground, so coupon links are
            // processed on resume and not when the app pauses.
            if (!pauseStatus)
            {
                Dispatcher.Dispatch(typeof(ProcessCouponLinkCommand));
            }
        }

        /// <summary>
        /// Stops the watchdog and detaches from the connection-lost signal before the base class
        /// tears down, so a later signal cannot dispatch a reconnect from a destroyed lobby.
        /// </summary>
        protected override void OnDestroy()
        {
            WatchDog.Stop();
            ConnectionLost.RemoveListener(Reconnect);
            base.OnDestroy();
        }

        private void Reconnect()
        {
            // The reconnect chain repeats the start-up connection and login steps and adds a
            // client-service login. It then refreshes only user state, payment page and gifts,
            // without setting up the lobby again.
            Dispatcher.Dispatch(typeof(ReconnectGameServerCommand));
        }
    }
}
