using System.Collections;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.payments;
using com.telrania.dice.legends.model.application;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.api;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace com.telrania.dice.legends.view.lobby.jackpot
{
    /// <summary>
    /// Context for the jackpot lobby: the popup registry, the navigation bar back to the lobby, and the
    /// coin check and purchase that start the game.
    /// </summary>
    public class JackpotLobbyContext : MVCSContext
    {
        public JackpotLobbyContext(JackpotLobby view, bool autoMapping)
            : base(view, autoMapping)
        {
            injectionBinder.Bind<IAssetRegistry>().ToValue(view.PopupAssetRegistry);
        }

        protected override void mapBindings()
        {
            mediationBinder.Bind<NavigationBarView>().To<NavigationBarMediator>();

            commandBinder.Bind<StartGameWithCheckCoins>().To<StartGameWithCheckCoins>();
            commandBinder.Bind<ExitToLobbyCommand>().To<ExitToLobbyCommand>().Once();
            commandBinder.Bind<BuyCostItemCommand>().To<BuyCostItemCommand>();
        }
    }

    /// <summary>
    /// Root of the jackpot lobby scene, which the lobby loads for a jackpot game: it starts the
    /// chosen game with the coin check once its own load has completed.
    /// </summary>
    public class JackpotLobby : ContextView
    {
        [SerializeField]
        private AssetRegistry _popupAssetRegistry;

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        [Inject]
        public ApplicationState ApplicationState { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        public AssetRegistry PopupAssetRegistry
        {
            get { return _popupAssetRegistry; }
        }

        public void Awake()
        {
            context = new JackpotLobbyContext(this, true);
            context.Start();
            StartCoroutine(StartGame());
        }

        /// <summary>
        /// The game's scene can be loaded only once the application has left Loading.
        /// </summary>
        private IEnumerator StartGame()
        {
            yield return new WaitUntil(() => ApplicationState.IsInState(ApplicationState.State.Idle));
            Dispatcher.Dispatch(typeof(StartGameWithCheckCoins), new StartGameWithCheckCoins.Settings(LobbyModel.SelectedGame));
        }
    }
}
