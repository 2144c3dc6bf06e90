/*
 * Shows a long vertical list with a fixed set of recycled item views. SetScrollSize measures how
 * many rows fit and creates that many views. The content rect is sized as if every element had a
 * row, and top padding pushes the recycled rows down to the current scroll position. On each
 * scroll, children are rotated between the ends of the container, and the Scroll event lets the
 * mediator refill them through SetData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using com.telrania.dice.legends.view.common.collection.api;

namespace com.telrania.dice.legends.view.common.collection {
    [RequireComponent(typeof(ScrollRect))]
    [RequireComponent(typeof(PlayerCollection))]
    public abstract class ScrollableListView : strange.extensions.mediation.impl.View {
        [SerializeField]
        private Transform _container;

        [SerializeField]
        private VerticalLayoutGroup _layoutGroup;

        [SerializeField]
        private RectTransform _loader;

        /// <summary>
        /// Keyed by each view's transform so a child found by sibling position leads to its view.
        /// It is null until SetScrollSize runs.
        /// </summary>
        protected IDictionary<Transform, IPlayerListItemView> UserContainers;

        private float _elementHeight;
        private int _elementCount;

        private ScrollRect _scrollRect;

        public PlayerCollection UserListContainer
        {
            get; 
            private set;
        }

        public int ScrollPosition
        {
            get;
            private set;
        }

        public int VisibleElementCount
        {
            get;
            private set;
        }

        public event Action Scroll;

        protected override void Awake()
        {
            base.Awake();
            UserListContainer = gameObject.GetComponent<PlayerCollection>();
            _scrollRect = gameObject.GetComponent<ScrollRect>();
            _scrollRect.onValueChanged.AddListener(OnScroll);
        }

        /// <summary>
        /// The row height comes from the prefab's LayoutElement.preferredHeight. No more views are
        /// created than the number of rows that fit.
        /// </summary>
        public void SetScrollSize(int size)
        {
            var childHeight = UserListContainer.UserContainerPrefab.GetComponent<LayoutElement>().preferredHeight;
            Setup(childHeight, size);

            UserListContainer.SetSize(Mathf.Clamp(size, 0, VisibleElementCount));

            UserContainers = UserListContainer.UserContainers.ToDictionary(c => c.GameObject.transform, c => c);
        }


        /// <summary>
        /// Slot i is the child at i - ScrollPosition. A slot is rebound only when its UserId
        /// differs from the model's, and slots past the end of the data are hidden.
        /// </summary>
        public void SetData(IList<IPlayerListItemModel> data)
        {
            SetElementCount(data.Count);

            var scrollPosition = ScrollPosition;
            for (int i = scrollPosition; i < scrollPosition + VisibleElementCount; i++)
            {
                var container = UserContainers[GetContainer(i)];
                if (i < data.Count)
                {
                    var model = data[i];

                    if (container.UserId != model.UserId)
                    {
                        container.SetData(model);
                    }

                    container.GameObject.SetActive(true);
                }
                else
                {
                    container.GameObject.SetActive(false);
                }
            }

            UserListContainer.LoadImages();
        }

        private void Setup(float childHeight, int elementCount)
        {
            if (childHeight <= 0)
            {
                throw new ArgumentException("You should set up LayoutElement#PreferredHeight positive value", "childHeight");
            }

            _elementHeight = childHeight;

            // Forces a layout pass first, so the bounds reflect the current size.
            Canvas.ForceUpdateCanvases();
            var bounds = RectTransformUtility.CalculateRelativeRectTransformBounds(_scrollRect.transform);

            float containerHeight = bounds.size.y;
            // One row is added for a partial row at an edge. For example, a height of 500, rows of
            // 90 and a spacing of 10 give ceil(5) + 1 = 6.
            VisibleElementCount = Mathf.CeilToInt(containerHeight / (childHeight + _layoutGroup.spacing)) + 1;
            
            SetElementCount(elementCount);
        }

        private void SetElementCount(int count)
        {
            // An unchanged count skips resizing the content.
            if (count == _elementCount)
            {
                return;
            }

            _elementCount = count;

            RecalculateContentSize();
        }

        public void ToggleLoader(bool enable) {
            if(_loader.gameObject.activeSelf == enable) {
                return;
            }
            
            _loader.gameObject.SetActive(enable);
            // Reserves the loader's height, rounded up, as bottom padding, which
            // RecalculateContentSize adds to the content height.
            _layoutGroup.padding.bottom = enable ? Mathf.CeilToInt(_loader.sizeDelta.y) : 0;
            RecalculateContentSize();
        }

        public void ResetScrollPosition()
        {
            ScrollPosition = 0;
            _scrollRect.verticalNormalizedPosition = 1f;
            _layoutGroup.padding.top = 0;
            _layoutGroup.SetLayoutVertical();
        }

        public void ResetUserContainers()
        {
            foreach (IPlayerListItemView container in UserContainers.Values)
            {
                container.Clear();
            }
        }

        private void RecalculateContentSize()
        {
            // Height is n rows, n - 1 gaps and the bottom padding. For example, 10 rows of 90 with
            // a spacing of 10 give 990. Top padding is left out because it only shifts the
            // recycled rows within this height.
            _scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, ((_elementCount - 1) * (_elementHeight + _layoutGroup.spacing)) + _elementHeight + _layoutGroup.padding.bottom);
        }

        protected Transform GetContainer(int index)
        {
            // This only works for indices from ScrollPosition up to ScrollPosition +
            // VisibleElementCount - 1.
            return _container.GetChild(index - ScrollPosition);
        }

        private void OnScroll(Vector2 normilizedScrollPostion)
        {
            int newScrollPos = CalculateScrollPosition(normilizedScrollPostion.y);
            if (newScrollPos < 0 || newScrollPos == ScrollPosition)
            {
                return;
            }

            // Scrolling down moves the top child to the bottom once per row. A row that would land
            // past the last element is hidden. For example, with 10 elements and 6 visible, going
            // from 4 to 5 hides the moved child.
            for (int i = ScrollPosition; i < newScrollPos; i++)
            {
                var child = _container.GetChild(0);
                child.SetAsLastSibling();

                if (i + VisibleElementCount == _elementCount)
                {
                    child.gameObject.SetActive(false);
                }
            }

            // Scrolling up moves the bottom child to the top and reactivates it if it was hidden
            // past the end.
            for (int i = ScrollPosition; i > newScrollPos; i--)
            {
                var child = _container.GetChild(VisibleElementCount - 1);
                child.SetAsFirstSibling();

                if (i + VisibleElementCount > _elementCount)
                {
                    child.gameObject.SetActive(true);
                }
            }

            // Pads the top to where the first visible row belongs. For example, position 5 with
            // rows of 90 and a spacing of 10 gives 500.
            _layoutGroup.padding.top = (int)(newScrollPos * (_elementHeight + _layoutGroup.spacing));
            ScrollPosition = newScrollPos;

            if (Scroll != null)
            {
                Scroll();
            }
        }

        private int CalculateScrollPosition(float normilizedPosition)
        {
            // A normalized y of 1 is the top. With 10 elements and 6 visible, y = 0 gives 5 and y
            // = 0.5 gives floor(2.5) = 2. With fewer elements than VisibleElementCount - 1, the
            // result is negative, and OnScroll ignores it.
            return Mathf.FloorToInt(Mathf.Clamp01(1 - normilizedPosition) * (_elementCount - VisibleElementCount + 1));
        }

        /// <summary>
        /// Lets subclasses mark the current user's row by id and place.
        /// </summary>
        public abstract void SetMe(long userId, int place);
    }
}
