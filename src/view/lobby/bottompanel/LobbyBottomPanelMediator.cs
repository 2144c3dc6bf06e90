/*
 * Links the lobby bottom panel to popups and the gift count. OnRegister subscribes to the view's
 * gifts and friends events, shows the current gift count, then follows count changes; OnRemove
 * removes all three subscriptions. Each click handler dispatches ShowPopupSignal with the widget's
 * asset name and the bundle that the registry returns for that name.
 */
using com.telrania.dice.legends.service.gift.api;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.mediation.impl;
using com.telrania.dice.legends.view.common.widgets;
using PopupSignals = com.telrania.dice.legends.view.overlay.PopupSignal;

namespace com.telrania.dice.legends.view.lobby.bottompanel
{
    public class LobbyBottomPanelMediator : EventMediator
    {
        [Inject] public LobbyBottomPanelView View { get; set; }
        [Inject] public PopupSignals.ShowPopupSignal ShowPopupSignal { get; set; }
        [Inject] public IAssetRegistry PopupAssetRegistry { get; set; }
        [Inject] public IGiftsModel GiftsModel { get; set; }
        [Inject] public IGiftService GiftsService { get; set; }

        public override void OnRegister()
        {
            View.OpenGifts += OnOpenGifts;

            View.OpenFriends += OnOpenFriends;

            // Shows the count once before subscribing, so the badge is set before any change event
            // arrives.
            View.UpdateGiftsCount(GiftsModel.GiftsCount);

            GiftsModel.GiftsCountChanged += View.UpdateGiftsCount;
        }

        public override void OnRemove()
        {
            View.OpenGifts -= OnOpenGifts;

            View.OpenFriends -= OnOpenFriends;

            GiftsModel.GiftsCountChanged -= View.UpdateGiftsCount;
        }

        /// <summary>
        /// The friends button opens the leaderboard popup. No payload is attached, unlike the quit
        /// dialog.
        /// </summary>
        private void OnOpenFriends()
        {
            ShowPopupSignal.Dispatch(new PopupData
            {
                AssetName = AssetName.GetAssetName(Widget.LeaderboardPopup),
                AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.LeaderboardPopup))
            });
        }


        private void OnOpenGifts()
        {
            ShowPopupSignal.Dispatch(new PopupData
            {
                AssetName = AssetName.GetAssetName(Widget.GiftsPopup),
                AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.GiftsPopup))
            });
        }
    }
}
