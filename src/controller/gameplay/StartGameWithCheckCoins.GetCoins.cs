using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;

namespace com.telrania.dice.legends.controller.gameplay {

  public partial class StartGameWithCheckCoins {

    /// <summary>
    /// Opens the payment page so the player can buy the coins the game costs; the purchase
    /// events then end the command.
    /// </summary>
    private void GetCoins() {
      ShowPopupSignal.Dispatch(new PopupData {
        AssetName = AssetName.GetAssetName(Widget.PaymentPage),
        AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.PaymentPage))
      });
    }
  }
}
