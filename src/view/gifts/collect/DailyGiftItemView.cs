/*
 * Shows one daily gift row: the sender's name, the coin amount, the avatar, and a collect button.
 * A click raises Collect and swaps the button for a spinner. Collected then shows the collected
 * mark and raises CanRemove so the list can check whether anything is left.
 */
using System;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.util;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gifts.collect
{
    public class DailyGiftItemView : View, IGiftItemView
    {

        [SerializeField]
        private Image _background;
        [SerializeField]
        private Button _collectButton;
        [SerializeField]
        private GameObject _giftsWereCollected;
        [SerializeField]
        private GameObject _spinner;
        [SerializeField]
        private UserImage _avatar;
        [SerializeField]
        private TextMeshProUGUI _name;
        [SerializeField]
        private TextMeshProUGUI _giftInfo;

        /// <summary>
        /// Set only by Setup, which the mediator relies on to find the gift when it collects.
        /// </summary>
        public DailyGift DailyGift { get; private set; }
        public bool IsCollected { get; private set; }
        /// <summary>
        /// Always true for this row type, which lets list code tell daily rows apart from coupon
        /// rows.
        /// </summary>
        public bool IsDaily
        {
            get { return true; }
        }

        public event Action<DailyGift> DailyGiftReceived;
        public event Action CanRemove;
        public event Action Collect;

        protected override void Awake()
        {
            base.Awake();
            _collectButton.onClick.AddListener(OnCollectClick);
        }

        private void OnCollectClick()
        {
            // Does nothing unless a handler is attached, so the button does nothing before the
            // mediator registers.
            if (Collect != null)
            {
                Collect();
                _collectButton.gameObject.SetActive(false);
                _giftsWereCollected.SetActive(false);
                _spinner.SetActive(true);
            }
        }

        public void Setup(DailyGift gift)
        {
            _name.text = gift.SenderName;
            // "N0" groups thousands with no decimals in the current culture, so 12500 appears as
            // "12,500" under an English culture.
            _giftInfo.text = String.Format("sent you {0} coins", gift.GitfAmount.ToString("N0"));
            DailyGift = gift;
            // Raised before the widgets are reset, so a mediator waiting for the gift can start
            // loading the avatar.
            if (DailyGiftReceived != null)
            {
                DailyGiftReceived(DailyGift);
            }
            _spinner.gameObject.SetActive(false);
            _giftsWereCollected.gameObject.SetActive(false);
            _collectButton.gameObject.SetActive(true);
            // Setup resets the row, so a reused row starts uncollected with the button visible.
            IsCollected = false;
        }

        public void SetAvatar(Texture2D texture)
        {
            _avatar.SetSprite(SpriteUtil.CreateSquareSprite(texture));
        }

        public void Collected()
        {
            IsCollected = true;
            _collectButton.gameObject.SetActive(false);
            _giftsWereCollected.SetActive(true);
            _spinner.SetActive(false);
            // Lets the owning list react to this row becoming collected.
            if (CanRemove != null)
            {
                CanRemove();
            }
        }

        /// <summary>
        /// Explicit implementation that hands the interface the component's GameObject.
        /// </summary>
        GameObject IGiftItemView.gameObject
        {
            get { return base.gameObject; }
        }
    }
}
