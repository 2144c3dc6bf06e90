/*
 * Runs a single-player jackpot tutorial game on the local client. Joining the room sets the round
 * limit and the jackpot from the selected lobby game, adds the local user to the room's player
 * list and makes that user the current player. RollDice and CollectDice add the scores of the
 * selected combinations to the round and total scores, keep one ScorePanel per round, and then
 * fire Synchronize followed by the action trigger. When the total reaches GoalScore, the game
 * status variable is set to FINISH. Entering the Finish state fills the injected GameResult and
 * opens the finish popup, and closing that popup dispatches StartApplicationCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.Assets.Scripts.view.gameplay.common;
using com.telrania.dice.legends.controller.application;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.model.game.impl;
using com.telrania.dice.legends.model.game.jackpot;
using com.telrania.dice.legends.model.game.tutorial;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.common;
using static com.telrania.dice.legends.view.overlay.PopupSignal;
using com.telrania.dice.legends.view.overlay.popup;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using strange.extensions.dispatcher.api;

namespace com.telrania.dice.legends.model.ftue.gameplay
{
    public class TutorialJackpotGameplayModel : GameplayModel, ITutorialGameplayModel, IGameplayModel, IJackpotGameplayModel
    {
        /// <summary>
        /// Set in OnJoinGameplayRoom. RollDice and CollectDice dereference it, so they need that
        /// call first.
        /// </summary>
        private IPlayerModel _playerModel;
        /// <summary>
        /// One panel per round, with the current round always last; the list is created in
        /// OnJoinGameplayRoom.
        /// </summary>
        private IList<ScorePanel> _scorePanel;

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public GameResult Result { get; set; }

        [Inject]
        public GameplayDiceAsset DiceAsset { get; set; }

        /// <summary>
        /// Fires GameReady straight away with no wait for other players.
        /// </summary>
        public override void StartGame()
        {
            GameplayState.Fire(Trigger.GameReady);
        }

        public override void PostConstruct()
        {
            base.PostConstruct();
            // Completes the timer named after the jackpot game type, then publishes an empty score
            // panel array for the player.
            TimeTracker.CompleteTimer(GameType.JACKPOT.ToString(), true);
            PlayerProxy.SetVariable<ISFSArray>(GameUserVariable.SCORE_PANEL, new SFSArray());
        }

        public override void ConfigureStateMachine()
        {
            base.ConfigureStateMachine();
            // Leaving the Farkle state calls Clear.
            GameplayState.Configure(State.Farkle).OnExit(Clear);
            GameplayState.Configure(State.Finish).OnEntry(ShowResultPopup);
        }

        protected override void OnJoinGameplayRoom()
        {
            base.OnJoinGameplayRoom();

            RoomModel.Room.SetVariable(new SFSRoomVariable(GameRoomVariable.FINISH_MAX_ROUND.ToString(),
                LobbyModel.SelectedGame.RoundNumber));

            // Adds the local user to the room's player list before its player model is fetched.
            RoomModel.Room.PlayerList.Add(UserModel.User);
            _playerModel = GetPlayerModel(UserModel.User);

            _scorePanel = new List<ScorePanel>();

            SetJackpot(LobbyModel.SelectedGame.Win);

            DiceAssetsLoadedSignal.Dispatch(UserModel, DiceAsset);

            // Set last, after the jackpot and the dice assets have been dispatched.
            CurrentPlayer = _playerModel;
        }

        public void RollDice(IEnumerable<int> dice)
        {
            var diceList = dice.ToList();
            // With dice selected the roll continues the round. For example, selected combinations
            // worth 50 and 100 add 150 to both RoundScore and TotalScore, and the last panel shows
            // the new RoundScore. With no selection a new round starts, so RoundScore goes to 0
            // and a new panel is appended.
            if (SelectedDice.Any())
            {
                var scoringCombinationsSum = ScoringCombinations.Sum(c => c.Score);

                _playerModel.RoundScore += scoringCombinationsSum;
                _playerModel.TotalScore += scoringCombinationsSum;

                _scorePanel[_scorePanel.Count - 1].Score = _playerModel.RoundScore;
                _scorePanel[_scorePanel.Count - 1].Label += ScoringProcessor.GetBonusScore(ScoringCombinations);
            }
            else
            {
                _playerModel.RoundScore = 0;
                _scorePanel.Add(new ScorePanel());
            }

            // A farkle zeroes only RoundScore and flags the panel; TotalScore keeps any points
            // already added earlier in this call.
            bool farkle = !ScoringProcessor.AnyScoringCombination(diceList);

            if (farkle)
            {
                _playerModel.RoundScore = 0;
                _scorePanel.Last().Farkle = true;
            }

            SetRoundDice(diceList);

            // Panels are published before the triggers, and Synchronize always fires before
            // RollDice.
            FillRoundResults(UserModel.User, _scorePanel);

            GameplayState.Fire(Trigger.Synchronize);
            GameplayState.Fire(Trigger.RollDice);
        }

        public void CollectDice()
        {
            // The scores are summed and written to the panel before Clear is called.
            var scoringCombinationsSum = ScoringCombinations.Sum(c => c.Score);

            _playerModel.RoundScore += scoringCombinationsSum;
            _playerModel.TotalScore += scoringCombinationsSum;

            _scorePanel[_scorePanel.Count - 1].Score = _playerModel.RoundScore;
            _scorePanel[_scorePanel.Count - 1].Label += ScoringProcessor.GetBonusScore(ScoringCombinations);

            Clear();

            // Example: a TotalScore of 950 plus 100 collected gives 1050, and with a GoalScore of
            // 1000 the status becomes FINISH.
            if (_playerModel.TotalScore >= GoalScore)
            {
                PlayerProxy.SetVariable(GameUserVariable.GAME_STATUS,
                    (int)GameStatus.FINISH);
            }

            GameplayState.Fire(Trigger.Synchronize);
            GameplayState.Fire(Trigger.CollectDice);
        }

        public event System.Action<double> JackpotChanged;

        private void ShowResultPopup()
        {
            // ScoreTable holds only the local user, scored with TotalScore, and that user is
            // always recorded as the winner.
            Result.LevelProgressDelta = UserModel.LevelProgress;
            Result.Winner = UserModel;
            Result.GameTemplate = new GameTemplate();
            Result.ScoreTable = new Dictionary<IUserModel, int>
            {
                {
                    UserModel, _playerModel.TotalScore
                }
            };

            // Closing the popup completes the jackpot tutorial timer and then dispatches
            // StartApplicationCommand.
            Action<bool> onClose = a =>
            {
                TimeTracker.CompleteTimer(TimeTracker.Elements.JackpotTutorial, true);
                Dispatcher.Dispatch(typeof(StartApplicationCommand));
            };

            ShowPopupSignal.Dispatch(new PopupData
            {
                AssetName = AssetName.GetAssetName(Widget.FinishJackpotTutorialPopup),
                AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.FinishJackpotTutorialPopup)),
                Payload = new GameplayResultDialog.Settings(false, true, Result, UserModel, onClose, null),
                Container = ContextView.Transform
            });
        }

        public double CurrentJackpot { get; private set; }

        public void SetJackpot(double jackpot)
        {
            // The value is stored before JackpotChanged is raised, so handlers get the same number
            // that CurrentJackpot returns.
            CurrentJackpot = jackpot;

            if (JackpotChanged != null) JackpotChanged(CurrentJackpot);
        }
    }

}
