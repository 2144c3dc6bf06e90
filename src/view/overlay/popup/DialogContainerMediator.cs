/*
 * Connects the DialogContainer to the rest of the app. It hands the view the injected asset
 * provider and routes the show and hide popup signals to the view's ShowDialog and CloseDialog.
 * Each prefab load becomes a timer keyed by asset name, plus a preloader shown for the duration of
 * the load.
 */
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.util;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.overlay.popup
{
    public class DialogContainerMediator : EventMediator
    {
        [Inject]
        public PopupSignal.ShowPopupSignal ShowPopupSignal { get; set; }
        [Inject]
        public PopupSignal.HidePopup HidePopupSignal { get; set; }
        [Inject]
        public PopupSignal.ShowPreloader ShowPreloader { get; set; }
        [Inject]
        public PopupSignal.HidePreloader HidePreloader { get; set; }
        
        [Inject]
        public IAssetProvider AssetProvider { get; set; }

        [Inject]
        public DialogContainer View { get; set; }

        public override void OnRegister()
        {
            // Set before the signal listeners are added, so any dialog shown through them already
            // has a loader.
            View.SetLoader(AssetProvider);
            ShowPopupSignal.AddListener(View.ShowDialog);
            HidePopupSignal.AddListener(View.CloseDialog);
            View.LoadingStart += OnViewLoadingStart;
            View.LoadingEnd += OnViewLoadingEnd;
        }

        public override void OnRemove()
        {
            ShowPopupSignal.RemoveListener(View.ShowDialog);
            HidePopupSignal.RemoveListener(View.CloseDialog);
        }

        private void OnViewLoadingStart(string assetName)
        {
            // The same asset name is passed to CompleteTimer when the load ends, so start and end
            // pair up.
            TimeTracker.StartTimer(assetName);
            ShowPreloader.Dispatch();
        }

        private void OnViewLoadingEnd(string assetName)
        {
            TimeTracker.CompleteTimer(assetName, true);
            HidePreloader.Dispatch();
        }
    }
}
