/*
 * Runs a head-to-head game on top of the shared gameplay model, keeping local player models in
 * step with room and opponent variables from the game server. PostConstruct starts matchmaking,
 * and the first non-local user found on joining the room, or who joins later, becomes the
 * opponent; this wires the opponent's score handlers and fires GameReady. Room GAME_STATUS changes
 * drive the rest: STARTED subscribes to the dice, timer and current-player variables, and FINISH
 * refreshes both score panels and fires FinishGame. On entering Finish, the model builds the game
 * result, adjusts the coin balance and shows a win or lose popup. Local die selections are pushed
 * back to the room as SELECTED_DICE.
 */
using System;
using System.Linq;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using com.telrania.dice.legends.controller.gameplay;
using com.telrania.dice.legends.controller.social.facebook;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.model.h2h.api;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.searchgame.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;

namespace com.telrania.dice.legends.model.game.h2h
{
    public class HeadToHeadModel : GameplayModel, IH2HGameplayModel
    {
        /// <summary>
        /// Settings for the result popup, built and dispatched in OnGameFinished.
        /// </summary>
        private PopupData _resultDialogData;
        public event Action<IPlayerModel> OpponentConnected;

        [Inject(PlayerType.Opponent)]
        public ISfsUserProxy<GameUserVariable> OpponentProxy { set; get; }

        [Inject]
        public IMatchmakingService MatchmakingService { set; get; }

        [Inject]
        public ICustomizableAssetProvider CustomizableAssetProvider { set; get; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject]
        public view.overlay.PopupSignal.ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public ISocialPlatformProxy SocialProxy { get; set; }

        protected override void OnJoinGameplayRoom()
        {
            base.OnJoinGameplayRoom();

            RoomModel.AddVariableChangedHandler<GameStatus>(GameRoomVariable.GAME_STATUS, OnGameStateChanged);

            // The opponent is the first room player that is not the local user, and it is set only
            // if OnPlayerJoinRoom has not set one already.
            var opponent = RoomModel.Room.PlayerList.FirstOrDefault(p => !p.IsItMe);
            if (opponent != null && OpponentProxy.User == null)
                SetOpponent(opponent);
        }

        protected override void OnPlayerJoinRoom(User user)
        {
            base.OnPlayerJoinRoom(user);

            // Only the first non-local user to join becomes the opponent; later joins leave
            // OpponentProxy unchanged.
            if (OpponentProxy.User == null && !user.IsItMe)
                SetOpponent(user);
        }

        public override void PostConstruct()
        {
            base.PostConstruct();

            // If matchmaking is interrupted, the model disposes itself and loads the lobby scene.
            Action onMatchmakingInterrupted = () =>
            {
                Dispose();
                LoadSceneAsyncSignal.Dispatch(Scene.Lobby);
            };
            MatchmakingService.StartMatchmaking(onMatchmakingInterrupted);
        }

        public override void ConfigureStateMachine()
        {
            base.ConfigureStateMachine();

            GameplayState.Configure(State.Finish)
                .OnEntry(OnGameFinished);

            // SELECTED_DICE changes reach OnSelectedDiceChanged only while in Observe, because the
            // handler is added on entry and removed on exit.
            GameplayState.Configure(State.Observe)
                .OnEntry(() => RoomModel.AddVariableChangedHandler<System.Collections.IEnumerable>(GameRoomVariable.SELECTED_DICE, OnSelectedDiceChanged))
                .OnExit(() => RoomModel.RemoveVariableChangedHandler<System.Collections.IEnumerable>(GameRoomVariable.SELECTED_DICE, OnSelectedDiceChanged));
        }

        public void SetOpponent(User user)
        {
            OpponentProxy.User = user;
            // Each handler looks up the opponent's player model on every change, copying
            // TOTAL_SCORE and ROUND_SCORE into it and rebuilding round results from SCORE_PANEL.
            OpponentProxy.AddVariableChangedHandler<int>(GameUserVariable.TOTAL_SCORE, s => GetPlayerModel(user).TotalScore = s);
            OpponentProxy.AddVariableChangedHandler<int>(GameUserVariable.ROUND_SCORE, s => GetPlayerModel(user).RoundScore = s);
            OpponentProxy.AddVariableChangedHandler<ISFSArray>(GameUserVariable.SCORE_PANEL, a => FillRoundResults(user, a.Cast<ScorePanel>()));
            // The current SCORE_PANEL is read once right away, so round results are filled before
            // any change arrives.
            var panel = ((ISFSArray)OpponentProxy.GetVariable<ISFSArray>(GameUserVariable.SCORE_PANEL)).Cast<ScorePanel>();
            FillRoundResults(user, panel);

            var opponent = GetPlayerModel(user);
            if (OpponentConnected != null)
                OpponentConnected(opponent);
            // OpponentConnected listeners receive the opponent model before GameReady is fired on
            // the state machine.
            GameplayState.Fire(Trigger.GameReady);

            // Loads the opponent's selected DICE item for display, falling back to DefaultDice
            // when they have none selected.
            var selectedDice = opponent.UserModel.Items.FirstOrDefault(i => i.ItemTemplate.Type == ItemType.DICE && i.Selected) ?? DefaultDice;
            CustomizableAssetProvider.LoadGameplayDice(selectedDice, opponent.UserModel);
        }

        public override void SelectDie(int faceValue)
        {
            base.SelectDie(faceValue);
            SetSelectedDiceVariable();
        }

        public override void DeselectDie(int faceValue)
        {
            base.DeselectDie(faceValue);
            SetSelectedDiceVariable();
        }

        /// <summary>
        /// Copies the current SelectedDice values into a new array and appends it to the room's
        /// SELECTED_DICE array, then sends only that variable to the server. When the room array
        /// already holds RollNumber + 1 entries, for example 3 entries with RollNumber 2, the last
        /// entry is removed first. Repeated selections within one roll therefore replace that
        /// roll's entry instead of growing the array.
        /// </summary>
        private void SetSelectedDiceVariable()
        {
            var eventData = new SFSArray();
            foreach (var selected in SelectedDice)
                eventData.AddInt(selected);

            var selectedDice = RoomModel.GetVariable<ISFSArray>(GameRoomVariable.SELECTED_DICE);
            if (selectedDice.Count == RollNumber + 1)
                selectedDice.RemoveElementAt(selectedDice.Count - 1);
            selectedDice.AddSFSArray(eventData);
            RoomModel.SetVariable(GameRoomVariable.SELECTED_DICE, selectedDice);

            GameServer.SendRoomVariableChanges(new[] { GameRoomVariable.SELECTED_DICE.ToString() }, GameplayRoom);
        }

        /// <summary>
        /// Resolves the room's CURRENT_PLAYER index to a room user and then to that user's player
        /// model. Throws NullReferenceException if the room has no user at that index.
        /// </summary>
        public IPlayerModel GetCurrentPlayer()
        {
            var index = RoomModel.GetVariable<int>(GameRoomVariable.CURRENT_PLAYER);
            var player = RoomModel.GetUser(index);
            if (player != null)
            {
                return GetPlayerModel(player);
            }
            else
            {
                throw new NullReferenceException("RoomModel doesn't contains user");
            }
        }

        /// <summary>
        /// Clears the turn state and sets CurrentPlayer from the room. SwitchPlayer fires only when
        /// the state machine permits it from its current state; in other states only CurrentPlayer
        /// is updated.
        /// </summary>
        private void OnCurrentPlayerChanged(int userId)
        {
            Clear();
            CurrentPlayer = GetCurrentPlayer();
            if (GameplayState.CanFire(Trigger.SwitchPlayer))
                GameplayState.Fire(Trigger.SwitchPlayer);
        }

        protected override void OnGameStateChanged(GameStatus state)
        {
            base.OnGameStateChanged(state);

            switch (state)
            {
                case GameStatus.STARTED:

                    // The start event carries the selected game's cost, converted to an int, as
                    // its value.
                    GoogleAnalytics.Client.SendEventHit("Play Game", "Start game", "H2h", Convert.ToInt32(LobbyModel.SelectedGame.Cost));

                    RoomModel.AddVariableChangedHandler<System.Collections.IEnumerable>(GameRoomVariable.DICE, SetRoundDice);
                    RoomModel.AddVariableChangedHandler<double>(GameRoomVariable.TURN_TIMER_START, OnTimerStart);
                    RoomModel.AddVariableChangedHandler<int>(GameRoomVariable.CURRENT_PLAYER, OnCurrentPlayerChanged);
                    // Called once directly so that CurrentPlayer is set from the present room
                    // value as the game starts.
                    OnCurrentPlayerChanged(RoomModel.GetVariable<int>(GameRoomVariable.CURRENT_PLAYER));
                    break;
                case GameStatus.FINISH:
                    // Both score panels are refreshed from the final user variables before
                    // FinishGame, so the player models hold the last round results when Finish is
                    // entered.
                    FillRoundResults(OpponentProxy.User, ((ISFSArray)OpponentProxy.GetVariable<ISFSArray>(GameUserVariable.SCORE_PANEL)).Cast<ScorePanel>());
                    FillRoundResults(PlayerProxy.User, ((ISFSArray)PlayerProxy.GetVariable<ISFSArray>(GameUserVariable.SCORE_PANEL)).Cast<ScorePanel>());
                    GameplayState.Fire(Trigger.FinishGame);
                    break;
            }
        }

        /// <summary>
        /// Fills GameResult from room and user variables and then shows the result popup. The
        /// selected game's cost is always subtracted from CoinsBalance, and PRIZE is added only on
        /// a win. For example, with cost 100 and prize 180, a balance of 500 becomes 580 after a
        /// win and 400 after a loss.
        /// </summary>
        private void OnGameFinished()
        {
            var winnerId = RoomModel.GetVariable<int>(GameRoomVariable.WINNER_PLAYER);
            var winner = GetPlayerModel(winnerId);

            GameResult.Winner = winner.UserModel;
            // The loser is whichever of the two proxy users the winner is not.
            GameResult.Loser = GetPlayerModel(winner.IsItMe ? OpponentProxy.User : PlayerProxy.User).UserModel;
            GameResult.GameFinishType = RoomModel.GetVariable<GameFinishType>(GameRoomVariable.FINISH_TYPE);
            GameResult.CoinBalanceDelta = PlayerProxy.GetVariable<double>(GameUserVariable.PRIZE);
            GameResult.GameTemplate = LobbyModel.SelectedGame;
            UserModel.CoinsBalance -= LobbyModel.SelectedGame.Cost;

            if (GameResult.GameFinishType == GameFinishType.NORMAL)
            {
                // The score table is filled only for a NORMAL finish, mapping each player's user
                // model to their total score.
                GameResult.ScoreTable = PlayerModel.Values.ToDictionary(p => p.UserModel, p => p.TotalScore);
            }

            if (winner.IsItMe)
                UserModel.CoinsBalance += PlayerProxy.GetVariable<double>(GameUserVariable.PRIZE);

            GameFinished.Dispatch(GameResult);
            var assetName = winner.IsItMe ? AssetName.GetAssetName(Widget.WinHeadToHeadPopup) : AssetName.GetAssetName(Widget.LoseHeadToHeadPopup);
            var bundleName = PopupAssetRegistry.GetAssetBundle(assetName);
            // The payload's flags say whether Facebook is the active platform and whether the
            // updated balance still covers another game at the same cost. Its callbacks replay or
            // exit, passing the win flag for analytics.
            _resultDialogData = new PopupData
                {
                    AssetName = assetName,
                    AssetBundleName = bundleName,
                    Payload = new GameplayResultDialog.Settings(SocialProxy.ActivePlatformType == PlatformType.Facebook,
                        UserModel.CoinsBalance >= LobbyModel.SelectedGame.Cost, GameResult, UserModel,
                        share => ReplayGame(winner.IsItMe, share), () => ExitGame(winner.IsItMe)),
                    Container = ContextView.Transform
                };

            ShowPopupSignal.Dispatch(_resultDialogData);
        }

        /// <summary>
        /// Logs the replay choice and, if share is set, dispatches FbShareOgCommand with a won
        /// action. It then starts the same game again through StartGameWithCheckCoins.
        /// </summary>
        private void ReplayGame(bool win, bool share)
        {
            GoogleAnalytics.Client.SendEventHit("Play Game", win ? "Win" : "No Win", "Play Again", -1);
            if (share)
                Dispatcher.Dispatch(typeof(FbShareOgCommand),
                    new FbShareOgCommand.OgActionObject("/me/dicelegends:won", "head_to_head", UserModel.Name, null));
            Dispatcher.Dispatch(typeof(StartGameWithCheckCoins), new StartGameWithCheckCoins.Settings(LobbyModel.SelectedGame));
        }

        private void ExitGame(bool win)
        {
            GoogleAnalytics.Client.SendEventHit("Play Game", win ? "Win" : "No Win", "Go To Lobby", -1);
            LoadSceneAsyncSignal.Dispatch(Scene.Lobby);
        }

        public override void Dispose()
        {
            base.Dispose();

            // Matchmaking is interrupted only if disposal happens while the game is still in
            // Matchmaking.
            if (GameplayState.IsInState(State.Matchmaking))
                MatchmakingService.InterruptMatchmaking();

            // The opponent is removed from the game server only if one was set, and its variable
            // handlers are cleared afterwards in every case.
            if (OpponentProxy.User != null)
                GameServer.RemoveUser(OpponentProxy.User);

            OpponentProxy.ClearHandlers();
        }
    }
}
