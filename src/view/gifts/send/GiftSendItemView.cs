/*
 * One row in the gift-sending list, reused from a pool. Setup binds it to a FriendToSend, and the
 * button raises Send with the friend's id and shows a spinner. The row listens to the friend's
 * Sent and Cancel events to leave the sending state. Once the friend is marked AlreadySent, Update
 * counts down DisableTimeout seconds, hides the row and raises CanRemove so the list can check
 * whether every gift is sent.
 */
using System;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.util;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;


namespace com.telrania.dice.legends.view.gifts.send
{
    public class GiftSendItemView : View
    {
        private const float DisableTimeout = 2f;

        [SerializeField]
        private Image _background;

        [SerializeField]
        private Button _button;

        [SerializeField]
        private GameObject _giftsWereSent;

        [SerializeField]
        private GameObject _spinner;

        [SerializeField]
        private UserImage _avatar;

        [SerializeField]
        private TextMeshProUGUI _name;

        [SerializeField]
        private GameObject _userLevel;

        [SerializeField]
        private TextMeshProUGUI _userLevelValue;

        public event Action<IUserProfile> ProfileReceived;

        public event Action UserUpdated;

        public event Action<string> Send;

        public event Action CanRemove;

        public FriendToSend User { get; private set; }

        public bool IsSent { get { return User.AlreadySent || _isSent; } }

        private float _disableTimer;
        private bool _isSending;
        private bool _isSent;

        protected override void Awake()
        {
            base.Awake();
            _button.onClick.AddListener(OnSend);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (User == null) return;
            User.Sent -= Sent;
            User.Cancel -= CancelSending;
        }

        private void UpdateView()
        {
            // The button is hidden while a send is in flight or once the friend already has a
            // gift; the spinner mirrors _isSending.
            _button.gameObject.SetActive(!_isSending && !User.AlreadySent);
            _giftsWereSent.SetActive(User.AlreadySent);
            _spinner.SetActive(_isSending);
        }

        private void Update()
        {
            // Example: with DisableTimeout at 2 and 60 fps, the row deactivates itself about 120
            // frames after AlreadySent turns true. Deactivation also stops Update.
            if (User.AlreadySent)
            {
                _disableTimer -= Time.deltaTime;
                if (_disableTimer <= 0)
                {
                    gameObject.SetActive(false);
                    if (CanRemove != null) CanRemove();
                }
            }
        }

        private void OnSend()
        {
            _isSending = true;
            if (Send != null) Send(User.UserProfile.id);
            UpdateView();
        }

        public void Setup(FriendToSend user, bool odd)
        {
            // Pooled rows get re-bound, so handlers on the previous friend are removed before the
            // new friend is attached.
            if (User != null)
            {
                User.Sent -= Sent;
                User.Cancel -= CancelSending;
            }
            User = user;
            _disableTimer = DisableTimeout;
            _isSending = false;
            _isSent = User.AlreadySent;

            if (ProfileReceived != null) ProfileReceived(user.UserProfile);
            _name.text = UnicodeName.DecodeName(user.UserProfile.userName);

            _button.interactable = true;

            _userLevelValue.text = user.Level.ToString();

            Color backgroungColor = _background.color;
            // Rows alternate between a fully opaque background and an almost transparent one.
            backgroungColor.a = odd ? 1 : 0.001f;
            _background.color = backgroungColor;

            // ProfileReceived is one-shot: every subscriber is dropped after this call, so a
            // listener must subscribe again before the next Setup.
            ProfileReceived = null;
            if (UserUpdated != null) UserUpdated();

            UpdateView();

            User.Sent += Sent;
            User.Cancel += CancelSending;
        }

        public void SetAvatar(Texture2D texture)
        {
            _avatar.SetSprite(SpriteUtil.CreateSquareSprite(texture));
            UpdateView();
        }

        public void CancelSending()
        {
            _isSending = false;
            UpdateView();
        }

        private void Sent()
        {
            _isSending = false;
            // After the send, the row detaches from the friend's events, so later Cancel events no
            // longer reach it.
            User.Sent -= Sent;
            User.Cancel -= CancelSending;
            UpdateView();
        }
    }
}
