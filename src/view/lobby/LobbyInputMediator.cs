/*
 * Turns the Escape key into a quit confirmation while in the lobby. OnRegister and OnRemove add
 * and remove the same handler on the injected InputListener. The handler dispatches a yes/no
 * dialog popup whose settings carry Quit, which calls Application.Quit.
 */
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.mediation.impl;
using UnityEngine;
using TMPro;
using com.telrania.dice.legends.view.common.widgets;
using PopupSignals = com.telrania.dice.legends.view.overlay.PopupSignal;

namespace com.telrania.dice.legends.view.lobby
{
    public class LobbyInputMediator : EventMediator
    {
        [Inject] public InputListener InputListener { get; set; }
        [Inject] public IGameServer GameServer { get; set; }
        [Inject] public IAssetRegistry PopupAssetRegistry { get; set; }
        [Inject] public PopupSignals.ShowPopupSignal ShowPopupSignal { get; set; }

        public override void OnRegister()
        {
            InputListener.RegisterHandler(KeyCode.Escape, OnButtonBack);
        }

        public override void OnRemove()
        {
            InputListener.RemoveHandler(KeyCode.Escape, OnButtonBack);
        }

        private void OnButtonBack()
        {
            // Quit is passed to the dialog settings as a callback, so nothing quits here. The
            // application closes only if the dialog invokes that callback.
            var settings = new Dialog.Settings("LEAVING SO SOON?", "Are you sure you want\nto stop playing?", Quit, null, Dialog.ButtonsType.YesNo, null);
            // The bundle name comes from the popup registry, looked up by the same asset name that
            // is placed in AssetName.
            ShowPopupSignal.Dispatch(new PopupData
            {
                AssetName = AssetName.GetAssetName(Widget.Dialog),
                AssetBundleName = PopupAssetRegistry.GetAssetBundle(AssetName.GetAssetName(Widget.Dialog)),
                Payload = settings
            });
        }

        private void Quit()
        {
            Application.Quit();
        }
    }
}
