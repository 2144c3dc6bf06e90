/*
 * Holds the outcome of one finished game as settable properties: the template, the winner and
 * loser, a score per user, progress per challenge condition, the coin balance and level progress
 * changes, and how the game finished.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.challenge.condition;
using com.telrania.dice.legends.model.user.api;

namespace com.telrania.dice.legends.model.game.impl
{
    public class GameResult : IGameResult
    {
        public GameTemplate GameTemplate { get; set; }

		public IUserModel Winner { get; set; }

		public IUserModel Loser { get; set; }

		public IDictionary<IUserModel, int> ScoreTable { get; set; }

		public IDictionary<IChallengeCondition, int> ChallengeProgress { get; set; }

		public double CoinBalanceDelta { get; set; }

		public float LevelProgressDelta { get; set; }

		public GameFinishType GameFinishType { get; set; }
	}
}
