/*
 * Leaderboard dialog that turns its buttons into events for a listener and offers setters for the
 * logo, invite button, spinner and count captions. Awake records a screen hit and wires the close
 * and invite buttons. ChangeFilter clears the player list before raising FilterChanged, so whoever
 * reloads the data fills an empty list.
 */
using System;
using com.telrania.dice.legends.view.common.collection;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.gameplay.components;
using com.telrania.dice.legends.view.overlay.popup;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.leaderboard
{
    public class LeaderboardView : AnimatedDialog, IWidget
    {
        [SerializeField] private Button _closeButton;
        [SerializeField] private GameObject _spinner;
        [SerializeField] private Toggle _toggleFriends;
        [SerializeField] private Toggle _toggleAll;
        [SerializeField] private Image _logo;
        [SerializeField] private MagicButton _inviteButton;
        [SerializeField] private ScrollableListView _playerList;

        public event Action<bool> FilterChanged;
        public event Action Facebook;
        public event Action Invite;

        public bool FriendsOnly { get { return _toggleFriends.isOn; } }

        protected override void Awake()
        {
            base.Awake();
            GoogleAnalytics.Client.SendScreenHit("Window_Leaderboard");
            _closeButton.onClick.AddListener(Close);
            _inviteButton.onClick.AddListener(OnInvite);
        }

        /// <summary>
        /// One button raises two events. While it is interactable a click raises Invite, otherwise
        /// it raises Facebook, so SetInviteEnabled decides which event a click raises.
        /// </summary>
        private void OnInvite()
        {
            if (_inviteButton.interactable)
            {
                if (Invite != null)
                {
                    Invite();
                }
            }
            else
            {
                if (Facebook != null)
                {
                    Facebook();
                }
            }
        }

        public void SetLogoVisible(bool enable)
        {
            _logo.gameObject.SetActive(enable);
        }

        public void SetInviteEnabled(bool enable)
        {
            _inviteButton.interactable = enable;
        }

        /// <summary>
        /// The loader is hidden, the scroll position reset and the user containers cleared before
        /// the event fires, so rows from the previous filter are gone before the new results
        /// arrive.
        /// </summary>
        public void ChangeFilter(bool friends)
        {
            _playerList.ToggleLoader(false);
            _playerList.ResetScrollPosition();
            _playerList.ResetUserContainers();
            if (FilterChanged != null)
            {
                FilterChanged(friends);
            }
        }

        public void ShowPreloader(bool show)
        {
            _spinner.SetActive(show);
        }

        /// <summary>
        /// Only the object name of the toggle for the active filter changes. For example, a count
        /// of 12 with the friends filter on gives "Friends(12)" and leaves the other toggle
        /// untouched.
        /// </summary>
        public void UpdateCount(int count)
        {
            if (FriendsOnly)
            {
                _toggleFriends.name = string.Format("Friends({0})", count);
            }
            else
            {
                _toggleAll.name = string.Format("All players({0})", count);
            }
        }
        
        public void Setup(object data)
        {
            
        }
    }
    
}
