using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.service.lobby.api
{
    /// <summary>
    /// Lobby server requests: template pages and jackpot prizes.
    /// </summary>
    public interface ILobbyService
    {
        /// <summary>
        /// Raised with games newly unlocked for the user.
        /// </summary>
        event Action<IEnumerable<GameTemplate>> GamesUnlocked;

        /// <summary>
        /// Requests the pages of templates that hold the pageSize items from index on.
        /// </summary>
        void RequestTemplateRange(int index, int pageSize);
        /// <summary>
        /// Requests the jackpot prizes of several templates in one call.
        /// </summary>
        void RequestJackpotPrizes(IEnumerable<GameTemplate> gameTemplates);
        void RequestJackpotPrize(GameTemplate gameTemplate);
    }
}
