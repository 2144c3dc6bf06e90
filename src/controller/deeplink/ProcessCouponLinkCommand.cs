/*
 * Redeems a coupon received through a deep link. It parses the link parameters, then calls
 * CollectGift with the coupon id. The command stays retained until the result popup's callback
 * runs: the success popup receives Release, and the error dialog's callback fails and releases.
 * Both event handlers compare the token with the stored coupon id, so results for other gifts are
 * ignored. The Release override detaches the handlers when the command ends.
 */
using com.telrania.dice.legends.controller.debug;
using com.telrania.dice.legends.service.deeplink;
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.service.gift.dto;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.pp;
using strange.extensions.command.impl;

namespace com.telrania.dice.legends.controller.deeplink {

  public class ProcessCouponLinkCommand : Command {

    [Inject]
    public IGiftService GiftService { get; set; }

    [Inject]
    public IGiftsModel GiftsModel { get; set; }

    [Inject]
    public IDeepLinkService DeepLinkService { get; set; }

    [Inject]
    public PopupSignal.ShowPopupSignal ShowPopupSignal { get; set; }

    [Inject]
    public IAssetRegistry PopupAssetRegistry { get; set; }

    /// <summary>
    /// Filled by TryGetValue in Execute; both handlers compare incoming tokens against it.
    /// </summary>
    private string _couponId;

    public override void Execute() {
      DeepLinkService.ParseDeepLinkParameters();
      // Without a coupon key the command ends at once, unretained, with no handlers attached.
      if (!DeepLinkService.ReceivedDeepLinkParameters.ContainsKey(KnownDeepLinkKey.CouponId)) {
        return;
      }
      if (DeepLinkService.ReceivedDeepLinkParameters.TryGetValue(KnownDeepLinkKey.CouponId, out _couponId)) {
        DlLogger.LogInfo(DlLogger.LogCategory.Application, "Processing DeepLink CouponId: " + _couponId);
        // Retaining and subscribing come before CollectGift, so a result raised during the call
        // itself isn't missed.
        Retain();
        GiftsModel.CouponCollected += OnCouponCollected;
        GiftService.GiftCollectError += OnGiftCollectError;
        GiftService.CollectGift(_couponId);
      } else {
        DlLogger.LogInfo(DlLogger.LogCategory.Application, "Empty DeepLink CouponId");
      }
    }
    
    private void OnCouponCollected(CollectResponse response) {
      if (response.Token == _couponId) {
        // The success popup receives Release as its callback, so the command ends when that popup
        // calls it. Quantity uses N0 formatting, so 12500 shows as "12,500" under an English
        // culture.
        ShowPopupSignal.Dispatch(
          new PopupData {
            AssetName = AssetName.GetAssetName(Widget.PurchaseSuccess),
            AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.PurchaseSuccess)),
            Payload = new PurchaseSuccessView.Settings(true, 0, 0, Release, string.Format("AWESOME!\n{0:N0} coins were added to your balance.", response.Quantity))
          }
        );
      }
    }
    
    private void OnGiftCollectError(string giftToken) {
      if (giftToken == _couponId) {
        // The dialog's callback fails and then releases, so a sequence holding this command stops
        // after the user dismisses it.
        ShowPopupSignal.Dispatch(
         new PopupData {
            AssetName = AssetName.GetAssetName(Widget.Dialog),
            AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.Dialog)),
            Payload = new Dialog.Settings("SORRY", "This gift was already collected", () => {Fail(); Release();})
          }
        );
      }
    }

    /// <summary>
    /// This override detaches both handlers when the command ends, whichever path ends it.
    /// </summary>
    public override void Release() {
      base.Release();
      GiftsModel.CouponCollected -= OnCouponCollected;
      GiftService.GiftCollectError -= OnGiftCollectError;
    }
  }
}
