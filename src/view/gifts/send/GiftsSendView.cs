/*
 * Runs the send-gifts tab. It keeps a pool of GiftSendItemView rows, one for each friend not yet
 * sent a gift, and toggles the footer, spinner, no-permission, no-friends and all-sent panels from
 * UserState, IsListLoading and the list contents. Friend lists that arrive while the tab is
 * inactive are cached and applied two frames after Activate, through the injected coroutine
 * manager. Rows report through CanRemove when their post-send timeout ends. Once every pooled row
 * counts as sent, the pool is cleared and the all-sent panel shows.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using strange.extensions.mediation.impl;
using com.telrania.dice.legends.collection.generic;
using com.telrania.dice.legends.service.gift.dto;



namespace com.telrania.dice.legends.view.gifts.send
{
    public class GiftsSendView : View, IGiftsState
    {
        [SerializeField]
        private GameObject _content;

        [SerializeField]
        private GameObject _tabButton;

        [SerializeField]
        private RectTransform _giftsToSendContainer;

        [SerializeField]
        private GiftSendItemView _giftSendItemPrefab;

        [SerializeField]
        private GameObject _noFriendsContent;

        [SerializeField]
        private GameObject _allGiftsWereSent;

        [SerializeField]
        private GameObject _dontHaveFriends;

        [SerializeField]
        private Button _giftAllButton;

        [SerializeField]
        private GameObject _noPermissionsContent;

        [SerializeField]
        private GameObject _footer;

        [SerializeField]
        private TextMeshProUGUI _footerText;

        [SerializeField]
        private GameObject _spinner;

        private long _limit;

        private ExtrusivePool<GiftSendItemView> _friendsPool;
        private bool _haveAnyFriend;

        private IEnumerable<FriendToSend> _catchedFriends;

        public bool IsActive { get; private set; }

        public bool IsListLoading { get; private set; }

        public GiftUserState UserState { get; private set; }

        [Inject]
        public ICoroutineManager CoroutineManager { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // The pool calls AllocateItem to create rows, InactivateItem to enable or disable
            // them, and IsItemActive to tell which rows are in use.
            if (_friendsPool == null)
                _friendsPool = new ExtrusivePool<GiftSendItemView>(AllocateItem, InactivateItem, IsItemActive);
            IsActive = false;
            // The list counts as loading until the first SetFriends call.
            IsListLoading = true;
        }

        public void Activate()
        {
            _content.SetActive(true);
            _tabButton.transform.SetSiblingIndex(1);
            _giftsToSendContainer.anchoredPosition = Vector2.zero;
            IsActive = true;
            SetState(UserState);
            CoroutineManager.StartCoroutine(LateFriends());
        }

        IEnumerator LateFriends()
        {
            yield return null;
            yield return null;
            // If the tab was deactivated during those two frames, the cache is kept for the next
            // Activate.
            if (IsActive && _catchedFriends != null)
            {
                SetFriends(_catchedFriends);
                _catchedFriends = null;
            }
        }

        public void Deactivate()
        {
            IsActive = false;
            _content.SetActive(false);
        }

        public void SetState(GiftUserState userState)
        {
            UserState = userState;
            // Switching back to Loading re-arms the loading flag, so the spinner logic holds until
            // a new list is applied.
            if (UserState == GiftUserState.Loading)
                IsListLoading = true;
            UpdateView();
        }

        private void UpdateView()
        {
            _footerText.text = "Only 1 gift per friend each day";

            var hasFreeFriends = _friendsPool.Any();

            _noPermissionsContent.SetActive(UserState == GiftUserState.NoPermissions);
            _footer.SetActive(UserState == GiftUserState.General && !IsListLoading && hasFreeFriends);

            _dontHaveFriends.SetActive(UserState == GiftUserState.General && !IsListLoading && !_haveAnyFriend);
            // The all-sent panel needs a loaded list, no rows left, and at least one friend, for
            // example when every friend already has a gift.
            _allGiftsWereSent.SetActive(!IsListLoading && !hasFreeFriends && _haveAnyFriend);
            _spinner.SetActive((UserState == GiftUserState.General && IsListLoading) || UserState == GiftUserState.Loading);
        }

        public void SetLimit(long dailyLimit)
        {
        }

        public void UpdateFriends(IEnumerable<FriendToSend> friendToSends)
        {
            // Only the latest list is cached; a newer list replaces an older one that has not been
            // applied.
            if (IsActive)
                SetFriends(friendToSends);
            else
                _catchedFriends = friendToSends;
        }

        void SetFriends(IEnumerable<FriendToSend> friendToSends)
        {
            _haveAnyFriend = false;
            if (friendToSends != null)
            {
                var friends = friendToSends.ToList();
                // _haveAnyFriend also counts friends who were already sent gifts, while rows are
                // made only for the rest. For A (sent), B and C, the flag is true, and rows B and
                // C get odd set to false and true.
                _haveAnyFriend = friends.Any();
                _friendsPool.Clean();
                var odd = false;
                foreach (var friend in friends)
                {
                    if (!friend.AlreadySent)
                    {
                        var item = _friendsPool.Get(null);
                        item.Setup(friend, odd);
                        odd = !odd;
                    }
                }
            }
            IsListLoading = false;
            UpdateView();
        }

        public void CheckAllSent()
        {
            // Returns while any row is still unsent; otherwise it clears the rows so UpdateView
            // shows the all-sent panel.
            if (_friendsPool.Any(_ => !_.IsSent))
                return;
            _friendsPool.Clean();
            UpdateView();
        }

        GiftSendItemView AllocateItem(object arg)
        {
            var itemObject = Instantiate(_giftSendItemPrefab).gameObject;
            itemObject.transform.SetParent(_giftsToSendContainer, false);
            return itemObject.GetComponent<GiftSendItemView>();
        }

        void InactivateItem(GiftSendItemView item, bool enableing)
        {
            // CanRemove is subscribed only while a row is enabled, so an idle pooled row never
            // calls CheckAllSent.
            item.gameObject.SetActive(enableing);
            if (enableing)
                item.CanRemove += CheckAllSent;
            else
                item.CanRemove -= CheckAllSent;
        }

        bool IsItemActive(GiftSendItemView item, object arg)
        {
            return item.gameObject.activeSelf;
        }
    }
}
