/*
 * Closes the combinations panel whenever any popup is shown. It does this by switching the panel's
 * toggle off, which the panel's own toggle handler turns into the closed visuals.
 */
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.common.components.combinations
{
    public class CombinationsPanelMediator : EventMediator
    {
        [Inject]
		public CombinationsPanel View { get; set; }

		[Inject]
		public PopupSignal.ShowPopupSignal ShowPopupSignal { get; set; }

		public override void OnRegister()
		{
			ShowPopupSignal.AddListener(OnPopupAppear);
		}

		public override void OnRemove()
		{
			// Unsubscribes so a removed mediator no longer reacts to popups.
			ShowPopupSignal.RemoveListener(OnPopupAppear);
		}

		private void OnPopupAppear(PopupData popupData)
		{
			View.Toggle.isOn = false;//hide combinations panel when popup appear
		}
    }
}
