/*
 * Drives one player's panel during a game, for either the local player or the opponent depending
 * on the view's PlayerIsMe flag. OnRegister subscribes to the gameplay model's events, sizes the
 * round rows from the selected game, and sets the user on the local panel. Each handler uses
 * IsItMe to check that the event concerns the side this panel shows. When the matching player
 * joins, the mediator stops listening for joins, follows that player's total score and fills in
 * the round history. OnRemove undoes every subscription.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.user.api;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.dice.legends.service.userservice.api;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.userpanel.components;
using com.telrania.dice.legends.view.util;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;
using Sfs2X.Entities;

namespace com.telrania.dice.legends.view.gameplay.common.components.userpanel
{
    public class PlayerPanelMediator : EventMediator
    {
        private IPlayerModel _player;

        [Inject]
        public PlayerPanelView View { get; set; }

        [Inject]
        public IUserModel UserModel { get; set; }

        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        [Inject]
        public IScoringProcessor ScoringProcessor { get; set; }

        [Inject]
        public IUserService UserService { get; set; }

        public override void OnRegister()
        {
            GameplayModel.ScoringCombinationsChanged += OnScoringCombinationsChanged;
            GameplayModel.RoundHistoryChanged += OnRoundHistoryChanged;
            GameplayModel.TimerStart += OnGameplayTimer;
            // A timer stop resets this panel whichever side it shows.
            GameplayModel.TimerStop += View.ResetTimer;
            GameplayModel.PlayerJoinRoom += OnPlayerJoinRoom;

            View.SetRoundCount(LobbyModel.SelectedGame.RoundNumber);

            if (View.PlayerIsMe)
            {
                View.SetUser(UserModel);
            }
        }

        private void OnScoringCombinationsChanged()
        {
            // Scoring combinations are only shown on the panel of the player whose turn it is.
            if (!IsItMe(GameplayModel.CurrentPlayer))
            {
                return;
            }

            var scores = GameplayModel.GetRoundHistory(GameplayModel.CurrentPlayer.UserModel.User).ToList();
            // With no history yet, a blank row is filled in first so that FillData sets the view's
            // current row, which SetRoundScore and SetAdditionalScore below write to.
            if (scores.Count == 0)
            {
                scores.Add(new ScorePanel());
                View.FillData(scores);
            }

            // This is the combined score of the currently selected combinations, or 0 when there
            // are none. For example, a RoundScore of 300 with combinations of 100 and 50 shows 450
            // for the round and adds 150 to the shown total.
            var additionalScore = GameplayModel.ScoringCombinations?.Sum(c => c.Score) ?? 0;
            var roundScore = GameplayModel.CurrentPlayer.RoundScore + additionalScore;
            View.SetTotalScore(GameplayModel.CurrentPlayer.TotalScore + additionalScore);
            View.SetRoundScore(roundScore);
            // The last history entry's Label value plus the bonus that ScoringProcessor works out
            // for the selected combinations.
            View.SetAdditionalScore(scores.Last().Label + ScoringProcessor.GetBonusScore(GameplayModel.ScoringCombinations));
        }

        private void OnGameplayTimer()
        {
            if (IsItMe(GameplayModel.CurrentPlayer))
            {
                View.StartTimer(GameplayModel.TurnTimeLimit);
            }
            else
            {
                View.ResetTimer();
            }
        }

        public override void OnRemove()
        {
            GameplayModel.ScoringCombinationsChanged -= OnScoringCombinationsChanged;
            GameplayModel.RoundHistoryChanged -= OnRoundHistoryChanged;
            GameplayModel.TimerStart -= OnGameplayTimer;
            GameplayModel.TimerStop -= View.ResetTimer;
            GameplayModel.PlayerJoinRoom -= OnPlayerJoinRoom;
            // _player stays null until a matching player has joined, and then there is no score
            // subscription to remove.
            if (_player == null)
            {
                return;
            }

            _player.TotalScoreChanged -= View.SetTotalScore;
        }

        private void OnPlayerJoinRoom(IPlayerModel player)
        {
            if (!IsItMe(player))
            {
                return;
            }

            // Only the first matching join is handled, so TotalScoreChanged is never subscribed
            // twice.
            GameplayModel.PlayerJoinRoom -= OnPlayerJoinRoom;

            ObservePlayer(player);
            View.FillData(GameplayModel.GetRoundHistory(player.UserModel.User));
        }

        private void ObservePlayer(IPlayerModel player)
        {
            _player = player;
            _player.TotalScoreChanged += View.SetTotalScore;
        }

        private void OnRoundHistoryChanged(User user, IEnumerable<ScorePanel> data)
        {
            // The history is shown only when the user's side matches this panel's side.
            if (user.IsItMe == View.PlayerIsMe)
            {
                View.FillData(data);
            }
        }

        protected bool IsItMe(IPlayerModel playerModel)
        {
            // True when both flags describe the local player, or both describe the other player.
            return View.PlayerIsMe == playerModel.IsItMe;
        }
    }
}
