/*
 * Collects the coupon gift whose token is the message payload and shows a popup with the result.
 * It subscribes to the gifts model's and gift service's events before calling CollectGift, so a
 * result raised during that call is not missed. Both handlers ignore events for any other token.
 * On success a purchase-success popup shows the coin amount; on error a dialog says the gift was
 * already collected. Completion comes only through Release, which is handed to both popups'
 * settings. Release removes both subscriptions and reports true. If neither event arrives for this
 * token, the callback never runs.
 */
namespace com.telrania.dice.legends.service.inapps.inappactions.actions
{
	using System;
	using com.telrania.dice.legends.view.common.widgets;
	using com.telrania.dice.legends.service.gift.api;
	using com.telrania.dice.legends.service.gift.dto;
	using com.telrania.dice.legends.view.overlay.popup;
	using static com.telrania.dice.legends.view.overlay.PopupSignal;
	using com.telrania.dice.legends.view.common.components;
	using com.telrania.dice.legends.view.common.components.api;
	using com.telrania.dice.legends.view.pp;

	public class InappActionCollectCoupon : IInappAction
	{
		#region dependencies

		[Inject]
		public IGiftService GiftService { get; set; }

		[Inject]
		public IGiftsModel GiftsModel { get; set; }

		[Inject]
		public ShowPopupSignal ShowPopupSignal { get; set; }

		[Inject]
		public IAssetRegistry PopupAssetRegistry { get; set; }

		#endregion

		private string _couponToken;
		private Action<bool> _completeCallback;

		public void Execute(Action<bool> completeCallback, string payload)
		{
			_couponToken = payload;
			_completeCallback = completeCallback;

			GiftsModel.CouponCollected += OnCouponCollected;

			GiftService.GiftCollectError += OnGiftCollectError;
			GiftService.CollectGift(_couponToken);
		}

		private void OnCouponCollected(CollectResponse response)
		{
			if (response.Token == _couponToken)
			{
				// N0 gives group separators and no decimals, so a quantity of 12500 reads "12,500"
				// under an en-US culture.
				ShowPopupSignal.Dispatch(new PopupData
				{
					AssetName = AssetName.GetAssetName(Widget.PurchaseSuccess),
					AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.PurchaseSuccess)),
					Payload = new PurchaseSuccessView.Settings(
						true, 
						0,
						0,
						Release,
						string.Format("AWESOME!\n{0:N0} coins were added to your balance.", response.Quantity))
				});
			}
		}

		private void OnGiftCollectError(string giftToken)
		{
			if (giftToken == _couponToken)
			{
				ShowPopupSignal.Dispatch(new PopupData{
					AssetName = AssetName.GetAssetName(Widget.Dialog),
					AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.Dialog)),
					Payload = new Dialog.Settings(
						"SORRY", 
						"This gift was already collected",
						Release,
						null,
						Dialog.ButtonsType.Ok)
				});
			}
		}

		public void Release()
		{
			GiftsModel.CouponCollected -= OnCouponCollected;

			GiftService.GiftCollectError -= OnGiftCollectError;
			_completeCallback(true);
		}
	}
}
