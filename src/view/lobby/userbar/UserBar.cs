/*
 * Shows the lobby player's level, experience percentage, chip balance and avatar, and turns its
 * three button clicks into plain C# events for a mediator. SetUser stores the model and pushes its
 * level, balance, progress and optional image into the widgets. SetChips remembers the last
 * balance in _currentBalance and, apart from the first value, counts the label toward a new
 * balance over about two seconds in a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.util;

using TMPro;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.lobby.userbar
{
    public class UserBar : View
    {
        [SerializeField] private UserImage _userImage;
        [SerializeField] private Button _fbConnectButton;
        [SerializeField] private Button _getChipsButton;

        [SerializeField] private TextMeshProUGUI _balance;

        [SerializeField] private TextMeshProUGUI _level;
        [SerializeField] private TextMeshProUGUI _expirienceLabel;
        [SerializeField] private RectTransform _expirienceProgress;
        [SerializeField] private Button _profileButton;
        [SerializeField] private SlicedProgressBar _expirienceBar;
        [SerializeField] private GameObject _xpMultiplierBadge;

        public event Action ProfileButtonClick;
        public event Action GetChipsButtonClick;
        public event Action FbConnectButtonClick;

        /// <summary>
        /// Balance last shown or being animated toward. It starts at 0, which SetChips uses to
        /// recognise the first assignment.
        /// </summary>
        private float _currentBalance;
        /// <summary>
        /// Set by SetUser. The mediator reads it back to write server data into it and to
        /// unsubscribe from it.
        /// </summary>
        public com.telrania.dice.legends.model.user.api.IUserModel UserModel { get; private set;}

        public void ToggleXpMultiplier(bool active)
        {
            this._xpMultiplierBadge.SetActive(active);
        }

        protected override void Awake()
        {
            base.Awake();
            // base.Awake stays first so the View base class still runs its own startup before the
            // click listeners are added.
            _profileButton.onClick.AddListener(OnProfileButton);
            _fbConnectButton.onClick.AddListener(OnFbClick);
            _getChipsButton.onClick.AddListener(OnGetChipsButton);
        }

        public void SetFbButtonVisible(bool isFb)
        {
            _fbConnectButton.gameObject.SetActive(isFb);
        }

        public void SetImage(Texture2D texture)
        {
            _userImage.SetSprite(SpriteUtil.CreateSquareSprite(texture));
        }

        public void SetUser(com.telrania.dice.legends.model.user.api.IUserModel model)
        {
            UserModel = model;
            SetLevel(model.Level);
            SetChips(model.CoinsBalance);
            SetProgress(model.LevelProgress);
            // A null image leaves the current sprite as it is. The mediator substitutes its
            // default image only in its ImageChanged handler.
            if (model.Image != null)
            {
                SetImage(model.Image);
            }
        }

        public void SetChips(double value)
        {
            // Balances beyond float range throw instead of being cast.
            if (value > Single.MaxValue)
                throw new NotImplementedException();
            var delta = (float) value - _currentBalance;
            _currentBalance = (float) value;
            // True only when the previous balance was 0, i.e. the first value. That value is
            // written straight to the label with thousands separators, with no animation.
            if (_currentBalance.Equals(delta))
            {
                _balance.text = _currentBalance.ToString("N0");
                return;
            }
            // Every other change goes through the coroutine. With a zero change its loop is
            // skipped and the final text is written at once.
            StartCoroutine(BalanceAnimation(delta));
        }

        public void SetLevel(int level)
        {
            _level.text = level.ToString();
        }

        public void SetProgress(float value)
        {
            // Only the label is clamped: 0 shows "1 %" and 1.0 shows "99 %", while the bar gets
            // the raw value.
            _expirienceLabel.text = string.Format("{0:P0}", Mathf.Clamp(value, 0.01f, 0.99f));
            _expirienceBar.SetValue(value);
        }

        /// <summary>
        /// Counts from the old balance to _currentBalance at delta/2 per second. For example, going
        /// from 100 to 300 gives delta 200 and speed 100/s, so after 0.5 s newValue is about 150
        /// and the label reads 150. The loop stops once less than one frame's step remains.
        /// </summary>
        private IEnumerator BalanceAnimation(float delta)
        {
            var speed = delta / 2f;
            float newValue = delta;
            while (Mathf.Abs(newValue) > Mathf.Abs(Time.deltaTime * speed))
            {
                newValue -= Time.deltaTime * speed;
                // The text is refreshed only after the shown amount moves by at least one chip.
                // delta is reused to remember where the last refresh happened.
                if (Mathf.Abs((newValue - delta)) >= 1)
                {
                    _balance.text = Mathf.FloorToInt(_currentBalance - newValue).ToString("N0");
                    delta = newValue;
                }
                yield return null;
            }
            // Ends on the exact stored balance, so the last fractional step never leaves a rounded
            // or stale figure.
            _balance.text = _currentBalance.ToString("N0");
        }

        private void OnProfileButton()
        {
            if (ProfileButtonClick != null)
                ProfileButtonClick();
        }

        private void OnGetChipsButton()
        {
            if (GetChipsButtonClick != null)
                GetChipsButtonClick();
        }

        private void OnFbClick()
        {
            if (FbConnectButtonClick != null)
                FbConnectButtonClick();
        }
    }
}
