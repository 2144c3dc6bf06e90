/*
 * Holds one player's scores, score label, round number and per-round score history for observers.
 * Each setter stores the value and then raises its matching change event with that value, with no
 * check for whether it changed. AddHistoryItem appends to ScoreTable and raises HistoryItemAdded.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.user.api;

namespace com.telrania.dice.legends.model.game.impl
{
    public class PlayerModel : IPlayerModel
    {
        private int _totalScore;
        private int _roundScore;
        private int _currentScore;
        private ScoreLabel _scoreLabel;
        private int _roundNumber;

        public event Action<int> HistoryItemAdded;

        public event Action<int> TotalScoreChanged;

        public event Action<int> RoundScoreChanged;

        public event Action<int> CurrentScoreChanged;

        public event Action<ScoreLabel> ScoreLabelChanged;

        public event Action<int> RoundNumberChanged;

        public IUserModel UserModel { get; private set; }

        /// <summary>
        /// Reads through the wrapped user model, so it depends on the IUserModel passed to the
        /// constructor and its User.
        /// </summary>
        public bool IsItMe
        {
            get { return UserModel.User.IsItMe; }
        }

        public int TotalScore
        {
            get { return _totalScore; }
            set
            {
                _totalScore = value;

                if (TotalScoreChanged != null)
                    TotalScoreChanged(value);
            }
        }

        public int RoundScore
        {
            get { return _roundScore; }
            set
            {
                _roundScore = value;

                if (RoundScoreChanged != null)
                    RoundScoreChanged(value);
            }
        }

        public int CurrentScore
        {
            get { return _currentScore; }
            set
            {
                _currentScore = value;

                if (CurrentScoreChanged != null)
                    CurrentScoreChanged(value);
            }
        }

        public ScoreLabel ScoreLabel
        {
            get { return _scoreLabel; }
            set
            {
                _scoreLabel = value;

                if (ScoreLabelChanged != null)
                    ScoreLabelChanged(value);
            }
        }

        public int RoundNumber
        {
            get { return _roundNumber; }
            set
            {
                _roundNumber = value;

                if (RoundNumberChanged != null)
                    RoundNumberChanged(value);
            }
        }

        /// <summary>
        /// Per-round scores in the order AddHistoryItem received them; the list can be replaced
        /// only inside this class.
        /// </summary>
        public IList<int> ScoreTable { get; private set; }

        /// <summary>
        /// The user model is fixed here. All scores and the round number start at zero, and the
        /// history list starts empty.
        /// </summary>
        public PlayerModel(IUserModel userModel)
        {
            ScoreTable = new List<int>();
            UserModel = userModel;
        }

        /// <summary>
        /// The value is added to ScoreTable before the event fires, so handlers already find it in
        /// the list.
        /// </summary>
        public void AddHistoryItem(int value)
        {
            ScoreTable.Add(value);
            if (HistoryItemAdded != null)
                HistoryItemAdded(value);
        }
    }
}
