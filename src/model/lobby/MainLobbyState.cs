/*
 * Drives the lobby flow with a Stateless state machine over Setup, Tutorial, Idle and
 * JoinGameplay. Configure runs at PostConstruct and listens for the setup signal, which moves to
 * Idle if the tutorial named by TutorialName is passed, and to Tutorial otherwise. Each state
 * attaches its signal or event handlers on entry and detaches them on exit, so a handler is live
 * only while its state is active. Tutorial is a substate of Idle and so inherits Idle's StartGame
 * trigger. SelectGame records the choice and its scroll index, fires StartGame, then either loads
 * the jackpot lobby or dispatches a coin-checked game start.
 */
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.ftue;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.payments.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.lobby;
using Stateless;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using System.Linq;

namespace com.telrania.dice.legends.model.lobby
{
    public class MainLobbyState
    {
        public enum State
        {
            Setup,
            Tutorial,
            Idle,
            JoinGameplay
        }

        public enum Trigger
        {
            TutorialPassed,
            Setup,
            StartGame,
            NotEnoughCoins
        }

        private StateMachine<State, Trigger> _stateMachine;

        #region Injected dependencies

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public ITutorialState TutorialState { get; set; }

        [Inject(LobbyContext.VariableType.TutorialName)]
        public string TutorialName { get; set; }

        [Inject]
        public LobbySignal.ScrollLobby ScrollLobbySignal { get; set; }

        [Inject]
        public SceneSignal.LoadSceneAsync LoadSceneAsyncSignal { get; set; }

        [Inject]
        public LobbySignal.SelectGame SelectGameSignal { get; set; }

        [Inject]
        public LobbySignal.Setup SetupSignal { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher EventDispatcher { get; set; }

        [Inject]
        public IPaymentsService PaymentsService { get; set; }

        #endregion

        [PostConstruct]
        public void Configure()
        {
            _stateMachine = new StateMachine<State, Trigger>(State.Setup);

            // Leaving Setup removes the listener, so only the first setup signal fires the Setup
            // trigger.
            _stateMachine.Configure(State.Setup)
                .OnExit(() => SetupSignal.RemoveListener(OnLobbySetup))
                .PermitDynamic(Trigger.Setup, () => TutorialState.PassedTutorials.Contains(TutorialName) ? State.Idle : State.Tutorial);

            _stateMachine.Configure(State.Idle)
                .OnEntry(() => ScrollLobbySignal.Dispatch(LobbyModel.ScrollPosition))
                .OnEntry(() => SelectGameSignal.AddListener(SelectGame))
                .OnExit(() => SelectGameSignal.RemoveListener(SelectGame))
                .PermitDynamic(Trigger.StartGame, () => UserModel.CoinsBalance >= LobbyModel.SelectedGame.Cost ? State.JoinGameplay : State.Idle);

            _stateMachine.Configure(State.Tutorial)
                .SubstateOf(State.Idle)
                .OnEntry(() => TutorialState.TutorialPassed += OnTutorialPassed)
                .OnExit(() => TutorialState.TutorialPassed -= OnTutorialPassed)
                .PermitIf(Trigger.TutorialPassed, State.Idle, () => LobbyModel.SelectedGame == null);

            // JoinGameplay leaves only on NotEnoughCoins: the start found the coins short and the
            // purchase it offered failed.
            _stateMachine.Configure(State.JoinGameplay)
                .OnEntry(() => PaymentsService.BuyItemFailed += OnNotEnoughCoins)
                .OnExit(() => PaymentsService.BuyItemFailed -= OnNotEnoughCoins)
                .Permit(Trigger.NotEnoughCoins, State.Idle);

            _stateMachine.OnTransitioned(t => DlLogger.LogInfo(DlLogger.LogCategory.Lobby, string.Format("lobby state {0} -> {1}", t.Source, t.Destination)));

            // Attached once here; it is removed when the machine leaves Setup.
            SetupSignal.AddListener(OnLobbySetup);
        }

        private void OnLobbySetup()
        {
            // Chooses Idle or Tutorial through the PermitDynamic rule on Setup.
            _stateMachine.Fire(Trigger.Setup);
        }

        private void OnTutorialPassed(string tutorialName)
        {
            _stateMachine.Fire(Trigger.TutorialPassed);
        }

        private void OnNotEnoughCoins()
        {
            _stateMachine.Fire(Trigger.NotEnoughCoins);
        }

        private void SelectGame(GameTemplate gameTemplate)
        {
            LobbyModel.SelectedGame = gameTemplate;

            int index;
            if (LobbyModel.TryGetTemplateIndex(gameTemplate, out index))
            {
                // Remembered so entering Idle again scrolls the lobby back to this game.
                LobbyModel.ScrollPosition = index;
            }

            // Fired before the start is dispatched, so when a paid start is possible JoinGameplay
            // already has its purchase-failure handler attached.
            _stateMachine.Fire(Trigger.StartGame);

            if (gameTemplate.GameType == com.telrania.dice.legends.model.dto.GameType.JACKPOT)
            {
                LoadSceneAsyncSignal.Dispatch(Scene.JackpotLobby);
            }
            else
            {
                // Uses LobbyModel.SelectedGame, which is the same template assigned above.
                EventDispatcher.Dispatch(typeof(StartGameWithCheckCoins), new StartGameWithCheckCoins.Settings(LobbyModel.SelectedGame));
            }
        }
    }
}
