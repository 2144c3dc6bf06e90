/*
 * Shows one coupon gift row that can be reused through a pool. Setup binds a coupon, fills in the
 * name and amount, and subscribes to the coupon's Collected and GiftBackSent events. The coupon
 * then decides which button shows: collect-and-send-back while a gift back is allowed, plain
 * collect otherwise, and no button once it is collected. A click hides the buttons behind a
 * spinner. Collected shows the collected mark and raises CanRemove.
 */
using System;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.util;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gifts.collect
{
    public class GiftCollectItemView : View, IGiftItemView
    {

        [SerializeField]
        private Image _background;
        [SerializeField]
        private Button _collectButton;
        [SerializeField]
        private Button _collectGiftButton;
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
        /// Holds the coupon whose events this row is subscribed to, so it must change only through
        /// Setup.
        /// </summary>
        public CouponInfo Coupon { get; set; }
        public bool IsCollected { get; private set; }
        public bool IsDaily
        {
            get { return false; }
        }

        public event Action<CouponInfo> CouponReceived;
        public event Action CanRemove;
        public event Action<string> Collect;
        public event Action<CouponInfo> CollectAndBack;

        protected override void Awake()
        {
            base.Awake();
            _collectButton.onClick.AddListener(OnCollectClick);
            _collectGiftButton.onClick.AddListener(OnCollectGiftClick);
        }

        /// <summary>
        /// Drops the coupon subscriptions so a coupon does not keep calling back into a destroyed
        /// row.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (Coupon == null)
            {
                return;
            }
            Coupon.Collected -= Collected;
            Coupon.GiftBackSent -= GiftBackDisallow;
        }

        private void OnCollectGiftClick()
        {
            // Needs both a listener and a coupon, so clicking an unbound row does nothing.
            if (CollectAndBack != null && Coupon != null)
            {
                CollectAndBack(Coupon);
                _collectButton.gameObject.SetActive(false);
                _collectGiftButton.gameObject.SetActive(false);
                _giftsWereCollected.SetActive(false);
                _spinner.SetActive(true);
            }
        }

        private void OnCollectClick()
        {
            if (Collect != null && Coupon != null)
            {
                Collect(Coupon.Token);
                _collectButton.gameObject.SetActive(false);
                _collectGiftButton.gameObject.SetActive(false);
                _giftsWereCollected.SetActive(false);
                _spinner.SetActive(true);
            }
        }

        public void Setup(CouponInfo gift, bool odd)
        {
            _name.text = UnicodeName.DecodeName(gift.SenderFirstName);
            // The shown amount is quantity times multiplier; for example 500 × 3 gives "sent you
            // 1,500 coins".
            _giftInfo.text = String.Format("sent you {0:N0} coins", gift.Quantity * gift.Multiplier);
            if (Coupon != null)
            {
                Coupon.Collected -= Collected;
                Coupon.GiftBackSent -= GiftBackDisallow;
            }
            Coupon = gift;
            if (CouponReceived != null)
            {
                // Raised after Coupon is assigned, so the mediator's handler reads the new
                // coupon's sender.
                CouponReceived(Coupon);
            }

            Color c = _background.color;
            // Alternates row shading: odd rows get a solid background, and even rows get an alpha
            // of 0.001, which is close to invisible.
            c.a = odd ? 1f : 0.001f;
            _background.color = c;
            _spinner.gameObject.SetActive(false);
            _giftsWereCollected.gameObject.SetActive(false);
            IsCollected = false;
            // Setup on a pooled row first removes the handlers from the previous coupon, so only
            // the current coupon holds a subscription.
            Coupon.Collected += Collected;
            Coupon.GiftBackSent += GiftBackDisallow;
            // While a gift back is allowed, only the combined collect-and-send-back button shows.
            if (Coupon.IsGiftBackAllowed)
            {
                _collectGiftButton.gameObject.SetActive(true);
                _collectButton.gameObject.SetActive(false);
            }
            else
            {
                GiftBackDisallow();
            }
        }

        /// <summary>
        /// Runs at most once per subscription because it unsubscribes itself. It shows the plain
        /// collect button unless the coupon is already collected, in which case neither button
        /// shows.
        /// </summary>
        private void GiftBackDisallow()
        {
            Coupon.GiftBackSent -= GiftBackDisallow;
            if (Coupon.AlreadyCollected)
            {
                _collectGiftButton.gameObject.SetActive(false);
                _collectButton.gameObject.SetActive(false);
            }
            else
            {
                _collectGiftButton.gameObject.SetActive(false);
                _collectButton.gameObject.SetActive(true);
            }
        }

        public void SetAvatar(Texture2D texture)
        {
            _avatar.SetSprite(SpriteUtil.CreateSquareSprite(texture));
        }

        public void Collected()
        {
            // Unsubscribes first, so a repeated Collected event from the same coupon does not run
            // this again.
            Coupon.Collected -= Collected;
            IsCollected = true;
            _collectButton.gameObject.SetActive(false);
            _giftsWereCollected.SetActive(true);
            _spinner.SetActive(false);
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
