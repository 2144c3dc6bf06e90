using System.Collections.Generic;
using com.telrania.dice.legends.model.challenge.condition;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.user.api;

namespace com.telrania.dice.legends.model.game.api
{
    /// <summary>
    /// Outcome of a finished game, as shown on the result screen.
    /// </summary>
    public interface IGameResult
    {
        GameTemplate GameTemplate { get; }
        IUserModel Winner { get; }
        IUserModel Loser { get; }
        IDictionary<IUserModel, int> ScoreTable { get; }
        /// <summary>
        /// Progress of each challenge condition when the game started.
        /// </summary>
        IDictionary<IChallengeCondition, int> ChallengeProgress { get; }
        double CoinBalanceDelta { get; }
        float LevelProgressDelta { get; }
        GameFinishType GameFinishType { get; }
    }
}
