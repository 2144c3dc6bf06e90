/*
 * Indexed cache of game templates behind a scrolling lobby list. Setup takes a total count and a
 * scroll position, and templates arrive either singly by index or as a range from a start index.
 * TryGetTemplate and TryGetTemplateIndex look them up by index or by template, reporting success
 * through a bool. It also tracks the selected game, the requested page numbers, the unlocked games
 * and jackpot updates.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.model.lobby.api
{
    public interface ILobbyModel
    {
        event Action GameListSizeChanged;
        event Action TemplateRangeLoaded;
        event Action<GameTemplate> JackpotPrizeUpdated;

        int GameListSize { get; }
        int ScrollPosition { get; set; }

        GameTemplate SelectedGame { get; set; }
        void SelectGame(GameTemplate template);

        void SetTemplateRange(int startIndex, IEnumerable<GameTemplate> templates);

        void Setup(int count, int position);

        void AddTemplate(int index, GameTemplate template);
        bool TryGetTemplate(int index, out GameTemplate template);
        bool TryGetTemplateIndex(GameTemplate template, out int index);

        /// <summary>
        /// Keyed by a long template id, unlike the other lookups, which take a GameTemplate or a
        /// list index.
        /// </summary>
        void UpdateJackpot(long templateId, double jackpot);

        IList<int> RequestedPages { get; }
        IList<GameTemplate> UnlockedGames { get; }

        void Clear();
    }
}
