using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.controller.gameplay.jackpot;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.impl;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.dice.legends.service.gameplay.impl;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;

namespace com.telrania.dice.legends.model.game.common
{
    /// <summary>
    /// Base of every game mode. It joins the game room, keeps one player model per room user, turns
    /// the rolled dice and the dice kept from them into model state, scores the kept dice and
    /// answers whether the player may roll again or bank. The modes add how the server tells them
    /// about dice, turns and the end of the game.
    /// </summary>
    public abstract class GameplayModel : IGameplayModel
    {
        /// <summary>
        /// Kept dice, one row per roll of the current turn (since its last bonus round); the row of
        /// RollNumber is the current one.
        /// </summary>
        private readonly List<List<int>> _selectedDice = new List<List<int>>();
        private readonly IDictionary<User, IEnumerable<ScorePanel>> _roundHistory = new Dictionary<User, IEnumerable<ScorePanel>>();
        private List<int> _roundDice = new List<int>();
        private IPlayerModel _currentPlayer;
        /// <summary>
        /// A room known before the views are registered; it is joined on the first engine tick.
        /// </summary>
        private Room _pendingRoom;
        /// <summary>
        /// True once the turn has had its first roll, so the next roll opens a new row.
        /// </summary>
        private bool _rolled;

        public event Action Cleared;
        public event Action<IEnumerable<IEnumerable<int>>> SelectedDiceChanged;
        public event Action<int> DieSelected;
        public event Action<int> DieDeselected;
        public event Action ScoringCombinationsChanged;
        public event Action RollNumberChange;
        public event Action RoundDiceChanged;
        public event Action TimerStart;
        public event Action TimerStop;
        public event Action JoinGameplayRoom;
        public event Action<IPlayerModel> CurrentPlayerChanged;
        public event Action<IPlayerModel> PlayerJoinRoom;
        public event Action<User, IEnumerable<ScorePanel>> RoundHistoryChanged;

        protected GameplayModel()
        {
            PlayerModel = new Dictionary<User, IPlayerModel>();
            GameResult = new GameResult();
        }

        [Inject]
        public IGameplayState GameplayState { get; set; }

        [Inject]
        public ISfsRoomProxy<GameRoomVariable> RoomModel { get; set; }

        [Inject(PlayerType.Me)]
        public ISfsUserProxy<GameUserVariable> PlayerProxy { get; set; }

        [Inject]
        public IGameServer GameServer { get; set; }

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public IUserService UserService { get; set; }

        /// <summary>
        /// The cross-context dispatcher: it reaches the gameplay context's commands and those bound
        /// only in the application context, such as the share of a won game.
        /// </summary>
        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher Dispatcher { get; set; }

        [Inject]
        public SceneSignal.LoadSceneAsync LoadSceneAsyncSignal { get; set; }

        [Inject]
        public GameplaySignal.GameFinished GameFinished { get; set; }

        [Inject]
        public GameplaySignal.DiceAssetsLoaded DiceAssetsLoadedSignal { get; set; }

        [Inject]
        public UserItem DefaultDice { get; set; }

        [Inject]
        public IGameplayContextView ContextView { get; set; }

        [Inject]
        public IScoringProcessor ScoringProcessor { get; set; }

        [Inject]
        public ScoringContext ScoringContext { get; set; }

        [Inject]
        public IInjectionBinder ContextBinder { get; set; }

        /// <summary>
        /// One player model per room user, created the first time the user is asked for.
        /// </summary>
        protected IDictionary<User, IPlayerModel> PlayerModel { get; private set; }

        protected GameResult GameResult { get; private set; }

        protected Room GameplayRoom { get; private set; }

        public IPlayerModel CurrentPlayer
        {
            get { return _currentPlayer; }
            protected set
            {
                _currentPlayer = value;
                if (CurrentPlayerChanged != null)
                    CurrentPlayerChanged(value);
            }
        }

        public IEnumerable<int> SelectedDice
        {
            get { return CurrentRow; }
        }

        public IEnumerable<int> RoundDice
        {
            get { return _roundDice; }
        }

        public IEnumerable<ICombinationMatch> ScoringCombinations { get; private set; }

        public int RollNumber { get; private set; }

        public double TurnTimeLimit { get; private set; }

        public int GoalScore
        {
            get { return LobbyModel.SelectedGame.PointToWin; }
        }

        private List<int> CurrentRow
        {
            get
            {
                AddRowsUpToRollNumber();
                return _selectedDice[RollNumber];
            }
        }

        [PostConstruct]
        public virtual void PostConstruct()
        {
            // The local user's variables are read and written through this proxy.
            PlayerProxy.User = UserModel.User;
            ConfigureStateMachine();

            ContextView.EngineTick += OnEngineTick;
            GameServer.JoinRoomSuccess += OnJoinRoom;
            RoomModel.UserEnterRoom += OnPlayerJoinRoom;

            // A room bound in the context (the offline tutorial), or a game room the server joined
            // before this scene was loaded, is taken once every view has registered.
            if (ContextBinder.GetBinding<Room>() != null)
                _pendingRoom = ContextBinder.GetInstance<Room>();
            else
                _pendingRoom = GameServer.JoinedRooms.LastOrDefault(IsGameInProgress);
        }

        public virtual void ConfigureStateMachine()
        {
        }

        public virtual void StartGame()
        {
            // Tells the server this client is ready; the server then starts the game.
            Dispatcher.Dispatch(typeof(StartGameCommand));
        }

        public virtual void SetupGameplayRoom(Room room)
        {
            GameplayRoom = room;
            RoomModel.Room = room;
        }

        protected virtual void OnJoinGameplayRoom()
        {
            PlayerProxy.AddVariableChangedHandler<int>(GameUserVariable.TOTAL_SCORE, OnTotalScoreChanged);
            PlayerProxy.AddVariableChangedHandler<int>(GameUserVariable.ROUND_SCORE, OnRoundScoreChanged);
            PlayerProxy.AddVariableChangedHandler<ISFSArray>(GameUserVariable.SCORE_PANEL, OnScorePanelChanged);
        }

        /// <summary>
        /// Called for a user who enters the room after it was joined.
        /// </summary>
        protected virtual void OnPlayerJoinRoom(User user)
        {
            GetPlayerModel(user);
        }

        protected virtual void OnGameStateChanged(GameStatus state)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "Game status " + state);
        }

        public virtual void SelectDie(int faceValue)
        {
            CurrentRow.Add(faceValue);
            if (DieSelected != null)
                DieSelected(faceValue);
            UpdateScoringCombinations();
        }

        public virtual void DeselectDie(int faceValue)
        {
            CurrentRow.Remove(faceValue);
            if (DieDeselected != null)
                DieDeselected(faceValue);
            UpdateScoringCombinations();
        }

        /// <summary>
        /// A new roll: the first roll of a turn fills row 0 of the kept dice, every later one opens
        /// the next row, and one after a bonus round (every die kept) starts a new set of rows from
        /// row 0. An empty roll only empties the table.
        /// </summary>
        protected virtual void SetRoundDice(IEnumerable dice)
        {
            var roundDice = ToDice(dice);
            if (roundDice.Any())
            {
                if (IsBonusRoundAvailable())
                {
                    _selectedDice.Clear();
                    RollNumber = 0;
                    if (Cleared != null)
                        Cleared();
                }
                else if (_rolled)
                    ++RollNumber;
                _rolled = true;
            }

            _roundDice = roundDice;
            ScoringCombinations = null;
            AddRowsUpToRollNumber();

            if (RoundDiceChanged != null)
                RoundDiceChanged();
            if (RollNumberChange != null)
                RollNumberChange();
        }

        /// <summary>
        /// Kept dice of the player on turn as the server holds them: one array per roll. A change
        /// within the current roll is replayed die by die; anything else replaces every row.
        /// </summary>
        protected void OnSelectedDiceChanged(IEnumerable selectedDice)
        {
            var rows = selectedDice == null
                ? new List<List<int>>()
                : selectedDice.Cast<object>().Select(r => ToDice(r as IEnumerable)).ToList();

            if (rows.Count > 0 && rows.Count == RollNumber + 1 && _selectedDice.Count == rows.Count)
            {
                var row = rows[rows.Count - 1];
                foreach (var face in Subtract(SelectedDice, row))
                {
                    CurrentRow.Remove(face);
                    if (DieDeselected != null)
                        DieDeselected(face);
                }
                foreach (var face in Subtract(row, SelectedDice))
                {
                    CurrentRow.Add(face);
                    if (DieSelected != null)
                        DieSelected(face);
                }
            }
            else
            {
                _selectedDice.Clear();
                _selectedDice.AddRange(rows);
                // Rows ahead of the local rolls (e.g. after a reconnect) make the last row current.
                var rollNumberChanged = rows.Count > RollNumber + 1;
                if (rollNumberChanged)
                {
                    RollNumber = rows.Count - 1;
                    _rolled = true;
                }
                AddRowsUpToRollNumber();
                if (SelectedDiceChanged != null)
                    SelectedDiceChanged(_selectedDice);
                if (rollNumberChanged && RollNumberChange != null)
                    RollNumberChange();
            }

            UpdateScoringCombinations();
        }

        protected void OnTimerStart(double turnTimeLimit)
        {
            TurnTimeLimit = turnTimeLimit;
            if (TimerStart != null)
                TimerStart();
        }

        protected void FillRoundResults(User user, IEnumerable<ScorePanel> panels)
        {
            var history = panels == null ? new List<ScorePanel>() : panels.ToList();
            _roundHistory[user] = history;
            if (RoundHistoryChanged != null)
                RoundHistoryChanged(user, history);
        }

        public IEnumerable<ScorePanel> GetRoundHistory(User user)
        {
            IEnumerable<ScorePanel> history;
            return _roundHistory.TryGetValue(user, out history) ? history : Enumerable.Empty<ScorePanel>();
        }

        protected IPlayerModel GetPlayerModel(User user)
        {
            IPlayerModel player;
            if (!PlayerModel.TryGetValue(user, out player))
            {
                player = new impl.PlayerModel(UserService.CreateUserModel(user));
                PlayerModel[user] = player;
                if (PlayerJoinRoom != null)
                    PlayerJoinRoom(player);
            }
            return player;
        }

        /// <summary>
        /// Finds a player by the user id; null when no player has it.
        /// </summary>
        protected IPlayerModel GetPlayerModel(int userId)
        {
            return PlayerModel.Where(p => p.Key.Id == userId).Select(p => p.Value).FirstOrDefault();
        }

        /// <summary>
        /// The roll scores nothing.
        /// </summary>
        public bool IsFarkle()
        {
            return _roundDice.Any() && !ScoringProcessor.AnyScoringCombination(_roundDice);
        }

        /// <summary>
        /// The first roll of a turn is always allowed; after that only when the roll scored and every
        /// kept die belongs to a scoring combination.
        /// </summary>
        public bool CanRoll()
        {
            return !_roundDice.Any() || (!IsFarkle() && IsSelectionScoring());
        }

        /// <summary>
        /// Banking needs a scoring selection and at least ScoreToCollect points in the round with it.
        /// </summary>
        public bool CanCollect()
        {
            if (!IsSelectionScoring() || CurrentPlayer == null)
                return false;
            return CurrentPlayer.RoundScore + ScoringCombinations.Sum(c => c.Score) >= ScoringContext.ScoreToCollect;
        }

        /// <summary>
        /// Every die of the roll is kept and scores, so all dice may be rolled again.
        /// </summary>
        public bool IsBonusRoundAvailable()
        {
            return _roundDice.Any() && CurrentRow.Count == _roundDice.Count && IsSelectionScoring();
        }

        public void Clear()
        {
            _roundDice = new List<int>();
            _selectedDice.Clear();
            RollNumber = 0;
            _rolled = false;
            ScoringCombinations = null;

            if (TimerStop != null)
                TimerStop();
            if (Cleared != null)
                Cleared();
        }

        public virtual void Dispose()
        {
            ContextView.EngineTick -= OnEngineTick;
            GameServer.JoinRoomSuccess -= OnJoinRoom;
            RoomModel.UserEnterRoom -= OnPlayerJoinRoom;

            // The local user's proxy may be shared with other contexts, so only this model's
            // handlers are removed from it.
            PlayerProxy.RemoveVariableChangedHandler<int>(GameUserVariable.TOTAL_SCORE, OnTotalScoreChanged);
            PlayerProxy.RemoveVariableChangedHandler<int>(GameUserVariable.ROUND_SCORE, OnRoundScoreChanged);
            PlayerProxy.RemoveVariableChangedHandler<ISFSArray>(GameUserVariable.SCORE_PANEL, OnScorePanelChanged);
            RoomModel.ClearHandlers();
        }

        private void OnEngineTick(float deltaTime)
        {
            if (_pendingRoom != null)
            {
                var room = _pendingRoom;
                _pendingRoom = null;
                JoinRoom(room);
            }

            GameplayState.Update(deltaTime);
        }

        private void OnJoinRoom(Room room)
        {
            if (GameplayRoom != null || !room.IsGame)
                return;

            _pendingRoom = null;
            JoinRoom(room);
        }

        private void JoinRoom(Room room)
        {
            DlLogger.LogInfo(DlLogger.LogCategory.Gameplay, "Join gameplay room " + room.Name);
            SetupGameplayRoom(room);

            // Users already in the room become players at once; later ones come through
            // OnPlayerJoinRoom.
            foreach (var user in room.PlayerList.ToList())
                GetPlayerModel(user);

            OnJoinGameplayRoom();

            if (JoinGameplayRoom != null)
                JoinGameplayRoom();
        }

        private void OnTotalScoreChanged(int score)
        {
            GetPlayerModel(PlayerProxy.User).TotalScore = score;
        }

        private void OnRoundScoreChanged(int score)
        {
            GetPlayerModel(PlayerProxy.User).RoundScore = score;
        }

        private void OnScorePanelChanged(ISFSArray panels)
        {
            FillRoundResults(PlayerProxy.User, panels.Cast<ScorePanel>());
        }

        private void UpdateScoringCombinations()
        {
            var selected = CurrentRow;
            ScoringCombinations = selected.Any() ? ScoringProcessor.GetBestScoringMatchSet(selected) : null;
            if (ScoringCombinationsChanged != null)
                ScoringCombinationsChanged();
        }

        /// <summary>
        /// True when something is kept and every kept die is part of a scoring combination.
        /// </summary>
        private bool IsSelectionScoring()
        {
            return ScoringCombinations != null && CurrentRow.Any()
                && ScoringCombinations.Sum(c => c.Dice.Count()) == CurrentRow.Count;
        }

        private void AddRowsUpToRollNumber()
        {
            while (_selectedDice.Count <= RollNumber)
                _selectedDice.Add(new List<int>());
        }

        private static bool IsGameInProgress(Room room)
        {
            if (!room.IsGame)
                return false;
            var status = room.GetVariable(GameRoomVariable.GAME_STATUS.ToString());
            return status == null || (GameStatus)Convert.ToInt32(status.Value) != GameStatus.FINISH;
        }

        private static List<int> ToDice(IEnumerable dice)
        {
            return dice == null ? new List<int>() : dice.Cast<object>().Select(d => Convert.ToInt32(d)).ToList();
        }

        /// <summary>
        /// Faces of first left over after taking out one match per face of second.
        /// </summary>
        private static List<int> Subtract(IEnumerable<int> first, IEnumerable<int> second)
        {
            var rest = first.ToList();
            foreach (var face in second)
                rest.Remove(face);
            return rest;
        }
    }
}
