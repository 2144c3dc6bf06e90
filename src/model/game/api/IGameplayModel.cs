using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.gameplay.api;
using Sfs2X.Entities;

namespace com.telrania.dice.legends.model.game.api
{
    /// <summary>
    /// State of one game as the views see it: the dice on the table, the dice kept in this turn,
    /// their scoring combinations, the players and their round history.
    /// </summary>
    public interface IGameplayModel
    {
        /// <summary>
        /// Raised when the table and the kept dice are emptied.
        /// </summary>
        event Action Cleared;
        /// <summary>
        /// Raised with every row of kept dice, one row per roll, when they are replaced as a whole.
        /// </summary>
        event Action<IEnumerable<IEnumerable<int>>> SelectedDiceChanged;
        event Action<int> DieSelected;
        event Action<int> DieDeselected;
        event Action ScoringCombinationsChanged;
        event Action RollNumberChange;
        event Action RoundDiceChanged;
        event Action TimerStart;
        event Action TimerStop;
        event Action JoinGameplayRoom;
        event Action<IPlayerModel> CurrentPlayerChanged;
        event Action<IPlayerModel> PlayerJoinRoom;
        event Action<User, IEnumerable<ScorePanel>> RoundHistoryChanged;

        IPlayerModel CurrentPlayer { get; }
        /// <summary>
        /// Dice kept from the current roll.
        /// </summary>
        IEnumerable<int> SelectedDice { get; }
        /// <summary>
        /// Dice of the current roll.
        /// </summary>
        IEnumerable<int> RoundDice { get; }
        /// <summary>
        /// Best scoring set of the kept dice; null when they score nothing.
        /// </summary>
        IEnumerable<ICombinationMatch> ScoringCombinations { get; }
        /// <summary>
        /// Zero-based number of the current roll within the turn, counted from 0 again after a bonus
        /// round.
        /// </summary>
        int RollNumber { get; }
        /// <summary>
        /// Length of a turn in milliseconds.
        /// </summary>
        double TurnTimeLimit { get; }
        int GoalScore { get; }

        bool IsFarkle();
        bool CanRoll();
        bool CanCollect();
        bool IsBonusRoundAvailable();

        void Clear();
        void SelectDie(int faceValue);
        void DeselectDie(int faceValue);
        IEnumerable<ScorePanel> GetRoundHistory(User user);
        void StartGame();
        void Dispose();
    }
}
