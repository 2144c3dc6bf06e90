/*
 * Shows the collect tab. It builds coupon and daily gift rows from two pools that share one
 * container. It tracks loading separately for the two lists and for the user's state. It switches
 * between the spinner, the no-permissions panel, the empty message and the footer with the daily
 * limit. When every shown row reports itself collected, both pools are cleared and the empty state
 * comes back.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.collection.generic;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.gift.dto;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.gifts.collect
{
    public class GiftsCollectView : View, IGiftsState
    {

        [SerializeField]
        private GameObject _content;
        [SerializeField]
        private GameObject _tabButton;
        [SerializeField]
        private RectTransform _giftsToCollectContainer;
        [SerializeField]
        private GiftCollectItemView _giftCollectItemPrefab;
        [SerializeField]
        private DailyGiftItemView _DailyGiftPrefab;
        [SerializeField]
        private GameObject _noPermissionsContent;
        [SerializeField]
        private GameObject _noGiftsToCollect;
        [SerializeField]
        private GameObject _footer;
        [SerializeField]
        private TextMeshProUGUI _footerText;
        [SerializeField]
        private GameObject _spinner;

        /// <summary>
        /// Kept so the footer text can be filled in later when the limit arrives while the object
        /// is inactive.
        /// </summary>
        private long _limit;

        private ExtrusivePool<GiftCollectItemView> _giftsPool;
        private ExtrusivePool<DailyGiftItemView> _dailyGiftsPool;

        public bool IsActive { get; private set; }
        /// <summary>
        /// Both loading flags start true in Awake and are set false only when their list arrives,
        /// so the spinner stays until both lists are in.
        /// </summary>
        private bool IsGiftsListLoading { get; set; }
        private bool IsDailyListLoading { get; set; }
        public GiftUserState UserState { get; private set; }

        public bool IsListLoading
        {
            get
            {
                return IsGiftsListLoading || IsDailyListLoading;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Each setter shows or hides a row and links its CanRemove to CheckAllCollected in
            // step, so only shown rows report back to this view.
            if (_giftsPool == null)
            {
                _giftsPool = new ExtrusivePool<GiftCollectItemView>(
                    creator: arg =>
                    {
                        GameObject instance = Instantiate(_giftCollectItemPrefab).gameObject;
                        instance.transform.SetParent(_giftsToCollectContainer, false);
                        return instance.GetComponent<GiftCollectItemView>();
                    },
                    setter: (item, enableing) =>
                                            {
                                                item.gameObject.SetActive(enableing);
                                                if (enableing)
                                                {
                                                    item.CanRemove += CheckAllCollected;
                                                }
                                                else
                                                {
                                                    item.CanRemove -= CheckAllCollected;
                                                }
                                            },
                    checker: (item, arg) => item.gameObject.activeSelf);
            }
            if (_dailyGiftsPool == null)
            {
                _dailyGiftsPool = new ExtrusivePool<DailyGiftItemView>(
                    creator: arg =>
                    {
                        GameObject instance = Instantiate(_DailyGiftPrefab).gameObject;
                        instance.transform.SetParent(_giftsToCollectContainer, false);
                        return instance.GetComponent<DailyGiftItemView>();
                    },
                    setter: (item, enableing) =>
                                            {
                                                item.gameObject.SetActive(enableing);
                                                if (enableing)
                                                {
                                                    item.CanRemove += CheckAllCollected;
                                                }
                                                else
                                                {
                                                    item.CanRemove -= CheckAllCollected;
                                                }
                                            },
                    checker: (item, arg) => item.gameObject.activeSelf);
            }
            IsActive = false;
            IsGiftsListLoading = true;
            IsDailyListLoading = true;
        }

        public void Activate()
        {
            _content.SetActive(true);
            IsActive = true;
            // Moves this tab's button to sibling index 1 among its siblings when the tab opens.
            _tabButton.transform.SetSiblingIndex(1);
            // Re-applies the last stored state so the panels match the current data when the tab
            // opens.
            SetState(UserState);
        }

        public void Deactivate()
        {
            IsActive = false;
            _content.SetActive(false);
        }

        public void SetState(GiftUserState userState)
        {
            UserState = userState;
            // Loading means a new login is under way, so both lists count as pending again and the
            // old rows are cleared.
            if (UserState == GiftUserState.Loading)
            {
                IsDailyListLoading = true;
                IsGiftsListLoading = true;
                _giftsPool.Clean();
                _dailyGiftsPool.Clean();
            }
            UpdateView();
        }

        private void UpdateView()
        {
            SetLimit(_limit);
            // For example, in General state with both lists loaded and no rows, only the empty
            // message shows; in General while a list is still loading, only the spinner shows.
            bool hasGifts = (_giftsPool != null && _giftsPool.Any()) || (_dailyGiftsPool != null && _dailyGiftsPool.Any());
            _noPermissionsContent.SetActive(UserState == GiftUserState.NoPermissions);
            _footer.SetActive(UserState == GiftUserState.General && !IsListLoading && hasGifts);
            _noGiftsToCollect.SetActive(UserState == GiftUserState.General && !IsListLoading && !hasGifts);
            _spinner.SetActive(UserState == GiftUserState.Loading || UserState == GiftUserState.General && IsListLoading);
        }

        public void SetLimit(long dailyLimit)
        {
            _limit = dailyLimit;
            // Text is written only while the object is active; otherwise UpdateView fills it in
            // later from the stored limit.
            if (gameObject.activeSelf)
            {
                _footerText.text = string.Format("Collect {0} gifts max each day", dailyLimit);
            }
        }

        public void UpdateDailyGifts(IEnumerable<DailyGift> gifts)
        {
            _dailyGiftsPool.Clean();
            foreach (DailyGift gift in gifts)
            {
                DailyGiftItemView instance = _dailyGiftsPool.Get();
                instance.Setup(gift);
                // Each daily row moves to the top, so daily rows sit above the coupon rows, which
                // are appended at the bottom, and the last daily gift ends up first.
                instance.transform.SetAsFirstSibling();
            }
            IsDailyListLoading = false;
            SetLimit(_limit);
            UpdateView();
        }

        public void UpdateGifts(IEnumerable<CouponInfo> gifts)
        {
            // Shading starts with false, so the first coupon row is nearly transparent, the second
            // is solid, and so on.
            bool odd = false;
            _giftsPool.Clean();
            foreach (CouponInfo gift in gifts)
            {
                GiftCollectItemView instance = _giftsPool.Get();
                instance.Setup(gift, odd);
                instance.transform.SetAsLastSibling();
                odd = !odd;
            }
            IsGiftsListLoading = false;
            UpdateView();
        }

        public void CheckAllCollected()
        {
            // Any row still uncollected keeps the list and only hides the empty message; otherwise
            // both pools are cleared and the view is refreshed.
            if (_giftsPool.Any(i => !i.IsCollected) || _dailyGiftsPool.Any(i => !i.IsCollected))
            {
                _noGiftsToCollect.SetActive(false);
                return;
            }
            _giftsPool.Clean();
            _dailyGiftsPool.Clean();
            UpdateView();
        }
    }
}
