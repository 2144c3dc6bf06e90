/*
 * Handles one coupon gift row. It loads the sender's avatar by social id whenever the view gets a
 * coupon, including a coupon set before registration. It turns collect clicks into collect calls
 * on the gift service. For collect-and-back clicks it also sends a gift back to the sender.
 */
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.dice.legends.service.userservice.api;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gifts.collect
{
    public class GiftCollectItemMediator : Mediator
    {
        [Inject]
        public GiftCollectItemView View { get; set; }

        [Inject]
        public IUserService UserService { get; set; }

        [Inject]
        public IGiftService GiftService { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();
            View.Collect += OnCollect;
            View.CollectAndBack += OnCollectAndBack;
            View.CouponReceived += OnCouponReceived;
            // A coupon that was set before this mediator registered gets no CouponReceived event,
            // so its avatar is loaded here.
            if (View.Coupon != null)
            {
                OnCouponReceived(View.Coupon);
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            View.Collect -= OnCollect;
            View.CollectAndBack -= OnCollectAndBack;
            View.CouponReceived -= OnCouponReceived;
        }

        private void OnCouponReceived(CouponInfo coupon)
        {
            UserService.GetUserImageByFbId(coupon.SenderSnId, View.SetAvatar);
        }

        private void OnCollect(string token)
        {
            GiftService.CollectGift(token);
        }

        private void OnCollectAndBack(CouponInfo coupon)
        {
            // Collects first, then sends a return gift to the coupon's sender id.
            GiftService.CollectGift(coupon.Token);
            GiftService.SendGift(coupon.SenderSnId);
        }
    }
}
