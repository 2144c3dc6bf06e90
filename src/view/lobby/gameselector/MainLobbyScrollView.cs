/*
 * Recycling horizontal carousel for game cards: a ScrollRect moves a wide content area while only
 * PageSize slot objects exist, and these are rotated from one end to the other as the scroll index
 * changes. The content's left padding grows with the index so the recycled slots sit at their
 * scrolled place, and Scroll is raised after each index change so the mediator can fill them.
 * Cards are built from per-GameType prefabs, cached by template Id and handed to slots found
 * through GetButton. In FixedUpdate the scroll velocity drives an opposing wind on the area
 * effector and on each card's padlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;

namespace com.telrania.dice.legends.view.lobby.gameselector
{
    [RequireComponent(typeof(AreaEffector2D), typeof(BoxCollider2D), typeof(ScrollRect))]
    public class MainLobbyScrollView : View
    {
        [SerializeField] private GameObject _gameTemplateContainerPrefab;
        [SerializeField] private GameObject[] _gameTemplateButtonPrefabs;
        [SerializeField] private RectTransform _buttonsContainer;
        /// <summary>
        /// Seconds of real time between jackpot prize requests made by the mediator.
        /// </summary>
        [SerializeField] private float _jackpotUpdateTimeInterval;
        [SerializeField] private float _windRatio = 0.1f;

        private int _viewportWidth;
        private int _templateCount;
        private IDictionary<GameType, GameObject> _buttonPrefabs;

        private AreaEffector2D _areaEffector;
        private ScrollRect _scrollRect;
        private HorizontalLayoutGroup _buttonLayout;
        private float _buttonWidth;
        private float _leftPadding;

        /// <summary>
        /// Created cards keyed by template Id, so each is built once and reused as it moves between
        /// slots.
        /// </summary>
        private readonly IDictionary<long, GameTemplateButton> _viewCache = new Dictionary<long, GameTemplateButton>();

        public event Action Scroll;
        public event Action<GameTemplate> GameSelected;

        [UsedImplicitly(ImplicitUseKindFlags.Access | ImplicitUseKindFlags.Assign)]
        public int PageSize { get; private set; }

        [UsedImplicitly(ImplicitUseKindFlags.Access | ImplicitUseKindFlags.Assign)]
        public int ScrollPosition { get; private set; }

        public float JackpotUpdateTimeInterval
        {
            get { return _jackpotUpdateTimeInterval; }
        }

        public IEnumerable<GameTemplate> VisibleGames
        {
            get
            {
                // GetComponentsInChildren skips inactive objects by default, so cards hidden by a
                // cleared slot are not listed.
                return
                    _buttonsContainer.GetComponentsInChildren<GameTemplateButton>().Select(b => b.GameTemplate);
            }
        }

        private void SetScrollPosition(float horizontalScrollPosition)
        {
            // The index spans templateCount - PageSize + 1 steps; e.g. 20 games and page size 5
            // give 16, so a normalized 0.5 maps to index 8 and 1.0 to 16.
            var newScrollPosition = Mathf.FloorToInt(Mathf.Clamp01(horizontalScrollPosition) * (_templateCount - PageSize + 1));
            if (newScrollPosition == ScrollPosition)
                return;
            // Moving forward, the first slot goes to the end and is cleared once per step; in that
            // example the step from 15 to 16 hides it, since 15 + 5 reaches the game count.
            for (var i = ScrollPosition; i < newScrollPosition; i++)
            {
                var button = GetButton(0);
                button.transform.SetAsLastSibling();
                button.Clear();
                if (i + PageSize == _templateCount)
                {
                    button.gameObject.SetActive(false);
                }
            }
            // Moving back does the reverse and reactivates a slot that was hidden past the list
            // end.
            for (var i = ScrollPosition; i > newScrollPosition; i--)
            {
                var button = GetButton(PageSize - 1);
                button.transform.SetAsFirstSibling();
                button.Clear();
                if (i + PageSize > _templateCount)
                {
                    button.gameObject.SetActive(true);
                }
            }

            // Shifts the slots by one card width per index, e.g. index 8 with width 300 adds 2400
            // to the original padding.
            _buttonLayout.padding.left = (int)(_leftPadding + newScrollPosition * _buttonWidth);
            _buttonLayout.SetLayoutHorizontal();

            ScrollPosition = newScrollPosition;
            if (Scroll != null)
            {
                Scroll.Invoke();
            }
        }

        [UsedImplicitly]
        public void ScrollToPosition(int position)
        {
            // Offset that centres the card at position in the viewport: its centre, leftPadding +
            // position * width + width / 2, minus half the viewport; with width 300, no padding
            // and viewport 1200, position 4 gives 750.
            var newHorizontalPosition = (position + 1) * _buttonWidth + _leftPadding - (_viewportWidth + _buttonWidth) / 2;
            // Normalized over the scrollable range, content width minus viewport, and clamped,
            // e.g. 750 / (6000 - 1200) = 0.15625.
            _scrollRect.horizontalNormalizedPosition = Mathf.Clamp01(newHorizontalPosition / (_buttonsContainer.rect.width - _viewportWidth));
            // Applied directly so ScrollPosition already holds the new index when this returns.
            SetScrollPosition(_scrollRect.horizontalNormalizedPosition);
        }

        public void Setup(int templateCount)
        {
            _templateCount = templateCount;
            // Content width is card width times template count, minus the viewport width, plus
            // both paddings.
            _buttonsContainer.sizeDelta = new Vector2(_buttonWidth * templateCount - _viewportWidth + _leftPadding + _buttonLayout.padding.right, 0);
        }

        protected override void Awake()
        {
            base.Awake();

            _buttonLayout = _buttonsContainer.GetComponent<HorizontalLayoutGroup>();
            _areaEffector = GetComponent<AreaEffector2D>();
            _scrollRect = GetComponent<ScrollRect>();
            _scrollRect.onValueChanged.AddListener(OnScroll);

            CanvasScaler scaler = GetComponentInParent<CanvasScaler>();
            // Viewport width in reference units when the canvas scales by height, e.g. reference
            // height 1080 on a 2340 by 1080 screen gives 2340.
            _viewportWidth = Mathf.RoundToInt(scaler.referenceResolution.y * Screen.width / Screen.height);

            BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
            // The effector's collider spans one and a half viewports and the full reference
            // height.
            boxCollider.size = new Vector2(_viewportWidth * 1.5f, scaler.referenceResolution.y);

            _leftPadding = _buttonLayout.padding.left;
            _buttonWidth = _gameTemplateContainerPrefab.GetComponent<LayoutElement>().preferredWidth;
            // One slot more than fit in the viewport, e.g. 1920 / 300 = 6.4 rounds up to 7, plus 1
            // gives 8 slots.
            PageSize = Mathf.CeilToInt(_viewportWidth / _buttonWidth) + 1;
            _buttonsContainer.sizeDelta = new Vector2(_buttonWidth * PageSize - _viewportWidth + _buttonLayout.padding.left + _buttonLayout.padding.right, 0);

            for (var i = 0; i < PageSize; i++)
            {
                Instantiate(_gameTemplateContainerPrefab, _buttonsContainer, false);
            }

            // ToDictionary throws when two prefabs share a GameType.
            _buttonPrefabs = _gameTemplateButtonPrefabs.Select(p => p.GetComponent<GameTemplateButton>()).ToDictionary(c => c.GameType, c => c.gameObject);
        }

        public void FixedUpdate()
        {
            // Wind opposes scroll velocity scaled by _windRatio, e.g. 0.1 and velocity 300 give
            // -30, and is zero within 0.01 of either end of the normalized range.
            var force = Mathf.Abs(_scrollRect.horizontalNormalizedPosition - 0.5f) < 0.49f ? -1f * _windRatio * _scrollRect.velocity.x : 0;
            _areaEffector.forceMagnitude = force;

            // Every slot's card gets the same force along x, which reaches its padlock if one
            // exists.
            for (var i = 0; i < _buttonsContainer.childCount; i++)
            {
                var template = _buttonsContainer.GetChild(i).GetComponent<GameTemplateContainer>().View;
                if (template != null)
                {
                    template.ApplyWindForce(Vector3.right * force);
                }
            }
        }

        private void OnScroll(Vector2 scrollPosition)
        {
            SetScrollPosition(scrollPosition.x);
        }

        public GameTemplateContainer GetButton(int index)
        {
            // Returns the slot at the given sibling index, or null when the index is outside the
            // slots.
            for (var i = 0; i < _buttonsContainer.childCount; i++)
            {
                var child = _buttonsContainer.GetChild(i);

                if (child.GetSiblingIndex() != index) continue;

                return child.GetComponent<GameTemplateContainer>();
            }
            return null;
        }

        public bool TryGetGameTemplateButton(GameTemplate template, out GameTemplateButton button)
        {
            return _viewCache.TryGetValue(template.Id, out button);
        }

        public void CreateGameTemplateButton(GameTemplate template, GameObject headerPrefab)
        {
            GameObject header;
            if (headerPrefab == null)
            {
                Debug.LogError("Header prefab is Null");
                header = null;
            }
            else
            {
                header = Instantiate(headerPrefab);
            }

            // The indexer throws when no button prefab matches the template's GameType.
            var buttonPrefab = _buttonPrefabs[template.GameType];
            var button = Instantiate(buttonPrefab).GetComponent<GameTemplateButton>();
            button.Setup(template, header);
            // Created inactive; a slot shows it through GameTemplateContainer.SetView.
            button.gameObject.SetActive(false);
            button.ButtonClick += OnButtonClick;
            // A second card for the same Id replaces the cache entry.
            _viewCache[template.Id] = button;
        }

        private void OnButtonClick(GameTemplate gameTemplate)
        {
            if (GameSelected != null)
            {
                GameSelected.Invoke(gameTemplate);
            }
        }
    }
}
