using System;
using com.telrania.dice.legends.model.user.api;

namespace com.telrania.dice.legends.model.game.api
{
    /// <summary>
    /// One player of a game with the scores shown for them.
    /// </summary>
    public interface IPlayerModel
    {
        event Action<int> TotalScoreChanged;

        bool IsItMe { get; }
        IUserModel UserModel { get; }
        int TotalScore { get; set; }
        int RoundScore { get; set; }
    }
}
