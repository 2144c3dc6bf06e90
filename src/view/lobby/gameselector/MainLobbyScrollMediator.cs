/*
 * Feeds the lobby carousel with game cards, loading their assets on demand and placing each loaded
 * card into the visible slot for its position. Scrolling, list size changes, loaded template
 * ranges and finished asset loads either refresh the slots at once or set a dirty flag; Update
 * then rebuilds the slots at most once per frame and also requests prizes for visible jackpot
 * games at a fixed real-time interval. Template ranges are requested from the lobby service for
 * the current scroll position and page size, and card clicks go straight to the select-game
 * signal.
 */
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.service.lobby.api;
using strange.extensions.dispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.lobby.gameselector
{
    public class MainLobbyScrollMediator : EventMediator
    {
        [Inject]
        public MainLobbyScrollView View { get; set; }

        [Inject]
        public ILobbyService LobbyService { get; set; }

        [Inject]
        public IAssetProvider AssetProvider { get; set; }

        [Inject]
        public LobbySignal.SelectGame SelectGameSignal { get; set; }

        [Inject]
        public SceneSignal.LoadSceneAsync LoadSceneAsyncSignal { get; set; }

        [Inject]
        public LobbySignal.ScrollLobby ScrollLobbySignal { get; set; }

        [Inject]
        public ILobbyModel LobbyModel { get; set; }

        public override void OnRegister()
        {
            LobbyModel.TemplateRangeLoaded += OnTemplateRangeLoaded;
            LobbyModel.GameListSizeChanged += OnGameListSizeChanged;
            LobbyService.GamesUnlocked += OnGamesUnlocked;
            View.Scroll += OnScroll;
            // Clicks pass from each card through the view's GameSelected directly into
            // SelectGameSignal.
            View.GameSelected += SelectGameSignal.Dispatch;
            ScrollLobbySignal.AddListener(ScrollLobby);
        }

        public override void OnRemove()
        {
            LobbyModel.TemplateRangeLoaded -= OnTemplateRangeLoaded;
            LobbyModel.GameListSizeChanged -= OnGameListSizeChanged;
            LobbyService.GamesUnlocked -= OnGamesUnlocked;
            View.Scroll -= OnScroll;
            View.GameSelected -= SelectGameSignal.Dispatch;
            ScrollLobbySignal.RemoveListener(ScrollLobby);
        }

        private void ScrollLobby(int position)
        {
            View.ScrollToPosition(position);
            // Called directly because the view raises Scroll only when the position index changes,
            // so a jump to the current index would otherwise neither refresh cards nor request
            // templates.
            OnScroll();
        }

        private void OnGamesUnlocked(System.Collections.Generic.IEnumerable<GameTemplate> templates)
        {
            // Scrolls to the last template given, and Last throws on an empty sequence; afterwards
            // the model's list of unlocked games is emptied.
            ScrollToTemplate(
                templates.Last()
                );
            LobbyModel.UnlockedGames.Clear();
        }

        private float _lastJackpotUpdateTime = 0;

        public void Update()
        {
            // realtimeSinceStartup ignores time scale, and with the stamp starting at 0 the first
            // request happens once real time passes the interval.
            if (Time.realtimeSinceStartup - _lastJackpotUpdateTime > View.JackpotUpdateTimeInterval)
            {
                UpdateJackpotPrizes();
                _lastJackpotUpdateTime = Time.realtimeSinceStartup;
            }

            if (!_isDirty)
                return;
            _isDirty = false;
            UpdateButtons();
        }

        /// <summary>
        /// The command receives the template, the page size and View.ScrollToPosition as the
        /// callback that moves to the found index.
        /// </summary>
        public void ScrollToTemplate(GameTemplate template)
        {
            dispatcher.Dispatch(typeof(com.telrania.dice.legends.controller.lobby.FindGameTeplateLobbyIndexCommand),
                new com.telrania.dice.legends.controller.lobby.FindGameTeplateLobbyIndexCommand.Args(template, View.PageSize, View.ScrollToPosition));
        }

        private void OnGameListSizeChanged()
        {
            View.Setup(LobbyModel.GameListSize);
            _isDirty = true;
        }

        private void OnTemplateRangeLoaded()
        {
            _isDirty = true;
        }

        /// <summary>
        /// Cards already cached are placed right away, then the range for the new position is
        /// requested; its arrival sets _isDirty for another pass.
        /// </summary>
        private void OnScroll()
        {
            UpdateButtons();
            LobbyService.RequestTemplateRange(View.ScrollPosition, View.PageSize);
        }

        private bool _isDirty;

        private void UpdateButtons()
        {
            // Walks one page of slots and stops at the list end; e.g. position 16, page size 5 and
            // 20 games fill only slots 0 to 3.
            for (var i = 0; i < View.PageSize &&
                View.ScrollPosition + i < LobbyModel.GameListSize; i++)
            {
                GameTemplate template;
                if (!LobbyModel.TryGetTemplate(View.ScrollPosition + i, out template))
                    continue;

                if (template == null)
                    continue;

                var container = View.GetButton(i);

                GameTemplateButton view;
                // A cached card already in this slot is left alone; a cached card elsewhere moves
                // in, and with no card yet a load starts unless its asset is already loading.
                if (View.TryGetGameTemplateButton(template, out view))
                {
                    if (container.View == view)
                        continue;

                    container.SetView(view);
                }
                else if (!AssetProvider.IsAssetLoading(template.AssetName, template.BundleName))
                {
                    LoadGameTemplateView(template);
                }
            }
        }

        private void UpdateJackpotPrizes()
        {
            var visibleJackpotTemplates = View.VisibleGames.Where(g => g.GameType == GameType.JACKPOT).ToList();
            if (visibleJackpotTemplates.Count > 0)
            {
                LobbyService.RequestJackpotPrizes(visibleJackpotTemplates);
            }
        }

        private void LoadGameTemplateView(GameTemplate template)
        {
            // When the asset arrives the card is built and cached, and the dirty flag lets the
            // next Update place it in its slot.
            AssetProvider.LoadAsset<GameObject>(template.AssetName, template.BundleName, o =>
            {
                View.CreateGameTemplateButton(template, o);
                _isDirty = true;
            });
        }
    }
}
