/*
 * Holds the lobby's game list state: templates keyed by list index, the selected game, the list
 * size and the scroll position. It raises events when the size is set, when a range of templates
 * is stored or when a jackpot prize changes. Templates come in through SetTemplateRange or
 * AddTemplate and are looked up both ways, by index or by value. SelectGame stores the selection
 * and dispatches the scene load for the game's type. Clear empties only the requested pages and
 * templates, leaving UnlockedGames, size, scroll position and selection as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.view.common.collection;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.dto;
using System.Collections;
using com.telrania.dice.legends.model.application;


namespace com.telrania.dice.legends.model.lobby
{
    public class LobbyModel : ILobbyModel
    {
        /// <summary>
        /// Sparse map from list position to template, so ranges can be filled in any order.
        /// </summary>
        private readonly IDictionary<Int32, GameTemplate> _gameTemplates;

        public LobbyModel()
        {
            RequestedPages = new List<int>();
            UnlockedGames = new List<GameTemplate>();
            _gameTemplates = new Dictionary<Int32, GameTemplate>();
        }

        public event Action GameListSizeChanged;

        public event Action TemplateRangeLoaded;

        public event Action<GameTemplate> JackpotPrizeUpdated;

        [Inject]
        public ApplicationState ApplicationState { get; set; }

        [Inject]
        public SceneSignal.LoadSceneAsync LoadSceneAsyncSignal { get; set; }

        public IList<int> RequestedPages { get; private set; }
        public IList<GameTemplate> UnlockedGames { get; private set; }

        public int GameListSize { get; private set; }

        public int ScrollPosition { get; set; }

        public GameTemplate SelectedGame { get; set; }

        public void Setup(int count, int position)
        {
            GameListSize = count;
            ScrollPosition = position;
            if (GameListSizeChanged != null)
            {
                GameListSizeChanged();
            }
        }

        public void SelectGame(GameTemplate template)
        {
            SelectedGame = template;
            // Any other game type throws NotSupportedException after SelectedGame has already been
            // changed.
            switch (template.GameType)
            {
                case GameType.H2H:
                    LoadSceneAsyncSignal.Dispatch(Scene.HeadToHeadGameplay);
                    break;
                case GameType.TOURNAMENT:
                    LoadSceneAsyncSignal.Dispatch(Scene.TournamentLobby);
                    break;
                case GameType.JACKPOT:
                    LoadSceneAsyncSignal.Dispatch(Scene.JackpotGameplay);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        public void SetTemplateRange(int startIndex, IEnumerable<GameTemplate> templates) 
        {
            foreach (var template in templates)
            {
                // Slots are overwritten in order; startIndex 20 with three templates fills 20, 21
                // and 22, replacing what was there.
                _gameTemplates[startIndex] = template;
                startIndex++;
            }
            if (TemplateRangeLoaded != null)
            {
                TemplateRangeLoaded();
            }
        }

        public void AddTemplate(int index, GameTemplate template)
        {
            // Dictionary.Add throws if the index is already filled, unlike SetTemplateRange, which
            // overwrites.
            _gameTemplates.Add(index, template);
        }

        public void UpdateJackpot(long templateId, double jackpot)
        {
            // Linear search over all templates; the first one with the id is used.
            var template = _gameTemplates.Values.FirstOrDefault(t => t.Id == templateId);
            // Differences under 0.5 are treated as unchanged; a stored 1000 and an incoming 1000.3
            // raise no event.
            if (template == null || // no template for provided id
                Math.Abs(template.Win - jackpot) < 0.5) // prize is not updated
            {
                return;
            }

            template.Win = jackpot;

            if (JackpotPrizeUpdated != null)
            {
                JackpotPrizeUpdated(template);
            }
        }

        public bool TryGetTemplate(int index, out GameTemplate template) { return _gameTemplates.TryGetValue(index, out template); }

        public bool TryGetTemplateIndex(GameTemplate template, out int index)
        {
            // Returns the key of the first entry equal to the template by Object.Equals, in the
            // dictionary's enumeration order.
            foreach (var pair in _gameTemplates)
            {
                index = pair.Key;
                if (Object.Equals(pair.Value, template))
                {
                    return true;
                }
            }

            // -1 marks a template that is not in the map.
            index = -1;
            return false;
        }

        public void Clear()
        {
            RequestedPages.Clear();
            _gameTemplates.Clear();
        }
    }
}
