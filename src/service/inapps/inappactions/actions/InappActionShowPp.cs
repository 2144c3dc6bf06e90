/*
 * Shows the payment page popup, looking up its asset bundle in the registry. It completes with
 * true right after dispatching, without waiting for the popup to close, and ignores the payload.
 */
namespace com.telrania.dice.legends.service.inapps.inappactions.actions
{
	using System;
	using com.telrania.dice.legends.view.common.widgets;
	using com.telrania.dice.legends.view.common.components.api;
	using com.telrania.dice.legends.view.overlay.popup;
	using static com.telrania.dice.legends.view.overlay.PopupSignal;

	public class InappActionShowPp : IInappAction
	{
		#region dependencies

		[Inject]
		public ShowPopupSignal ShowPopup { get; set; }

		[Inject]
		public IAssetRegistry PopupAssetRegistry { get; set; }

		#endregion

		public void Execute(Action<bool> completeCallback, string payload = "")
		{
			ShowPopup.Dispatch(new PopupData
			{
				AssetName = AssetName.GetAssetName(Widget.PaymentPage),
				AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.PaymentPage))
			});
			completeCallback(true);
		}
	}
}
