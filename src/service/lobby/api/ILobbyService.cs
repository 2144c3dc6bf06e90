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
        /// Requests one page of templates; page index times pageSize gives the first item.
        /// </summary>
        void RequestTemplateRange(int page, int pageSize);
        /// <summary>
        /// Requests the jackpot prizes of several templates in one call.
        /// </summary>
        void RequestJackpotPrizes(IEnumerable<GameTemplate> gameTemplates);
        void RequestJackpotPrize(GameTemplate gameTemplate);
    }
}
