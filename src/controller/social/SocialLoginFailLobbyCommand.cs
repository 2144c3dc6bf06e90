/*
 * Handles a failed social login in the lobby. It records an analytics screen hit and shows a
 * one-button dialog built from the registered Dialog asset and its bundle. The command is not
 * retained. When the dialog closes, OnCloseDialog records the same screen name again and steps the
 * Facebook connect state machine back.
 */
using com.telrania.dice.legends.service.userservice.platform.facebook;
using strange.extensions.command.impl;
using static com.telrania.dice.legends.view.overlay.PopupSignal;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.overlay.popup;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.widgets;

namespace com.telrania.dice.legends.controller.social
{
	public class SocialLoginFailLobbyCommand : EventCommand
	{
        [Inject]
        public FacebookConnectFsm ConnectFsm { get; set; }

		[Inject]
		public ShowPopupSignal ShowPopupSignal { get; set; }

		[Inject]
		public IAssetRegistry PopupAssetRegistry { get; set; }

		public override void Execute()
		{	
			GoogleAnalytics.Client.SendScreenHit("Lobby_Facebook_ConnectionFail");
			// The bundle is looked up by the same asset name used for AssetName, so both fields
			// refer to the same Dialog widget.
			PopupData popupData = new PopupData
			{
				AssetName = AssetName.GetAssetName(Widget.Dialog),
				AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.Dialog)),
				Payload = new Dialog.Settings("CONNECTION ERROR", "There is an unknown error while connecting to Facebook. Please try again, or play as a guest instead.", OnCloseDialog, null, Dialog.ButtonsType.Ok, new string[]{"OK"})
			};
			ShowPopupSignal.Dispatch(popupData);
		}

		private void OnCloseDialog()
		{	
			GoogleAnalytics.Client.SendScreenHit("Lobby_Facebook_ConnectionFail");
			ConnectFsm.Fire(FacebookConnectFsm.FbTrigger.PreviousState);
		}
	}
}
