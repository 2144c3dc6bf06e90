/*
 * Bottom lobby panel that raises OpenGifts and OpenFriends when its buttons are clicked and shows
 * a gift-count badge.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.lobby.bottompanel
{
    public class LobbyBottomPanelView : View
    {
        public event Action OpenGifts;
        public event Action OpenFriends;

        [SerializeField] private Button _giftsButton;
        [SerializeField] private Button _friendsButton;
        [SerializeField] private LobbyBonusPanelView _bonusPanel;

        [SerializeField] private GameObject _giftsCountObject;
        [SerializeField] private TextMeshProUGUI _giftsCountText;

        /// <summary>
        /// Listeners are added in Awake, but each event fires only when something has subscribed.
        /// Clicks before a mediator registers therefore do nothing.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _giftsButton.onClick.AddListener(OnGiftsClick);
            _friendsButton.onClick.AddListener(OnFriendsClick);
        }

        private void OnFriendsClick()
        {
            if (OpenFriends != null)
            {
                OpenFriends();
            }
        }

        private void OnGiftsClick()
        {
            if (OpenGifts != null)
            {
                OpenGifts();
            }
        }

        /// <summary>
        /// Counts of zero or less hide the badge while its text is still updated. A count of 3
        /// shows the badge with "3".
        /// </summary>
        public void UpdateGiftsCount(int count)
        {
            _giftsCountObject.SetActive(count > 0);
            _giftsCountText.text = count.ToString();
        }
    }
}
