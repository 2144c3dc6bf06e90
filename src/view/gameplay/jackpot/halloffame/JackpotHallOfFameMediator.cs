/*
 * Drives the hall-of-fame panel from its scrollable list model. It requests the first page right
 * after injection. Each model Update refills the view with at most MaxPlayers entries, loads their
 * images, and shows the top-100 button only when more players exist. That button opens the top-100
 * prefab as a popup inside the screen's dialog layer.
 */
using System.Linq;
using com.telrania.dice.legends.model.game.jackpot.halloffame;
using com.telrania.dice.legends.view.common.collection.api;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.inapps;
using com.telrania.dice.legends.view.overlay;
using com.telrania.dice.legends.view.overlay.popup;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.jackpot.halloffame
{
    public class JackpotHallOfFameMediator : EventMediator
    {
        [Inject(ApplicationContext.Variable.DefaultUserImage)]
        public Texture2D DefaultUserImage { get; set; }

        [Inject]
        public JackpotHallOfFameView View { get; set; }

        [Inject]
        public IScrollableListModel<JackpotHallOfFameDto> HallOfFameModel { get; set; }

        [Inject]
        public PopupSignal.ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public IAssetRegistry PopupAssetRegistry { get; set; }

        [Inject]
        public DialogLayerView DialogContainer { get; set; }


        public override void OnRegister()
        {
            HallOfFameModel.Update += OnModelUpdate;
            View.Top100Button += OnTop100Button;
        }

        public void Start()
        {
            View.DefaultImage = DefaultUserImage;
        }

        private void OnTop100Button()
        {
            // The popup's asset bundle is looked up in the registry by the prefab's asset name,
            // and the popup is parented to the dialog layer bound by JackpotContext.
            ShowPopupSignal.Dispatch(new PopupData
            {
                AssetName = View.Top100PrefabName,
                AssetBundleName = PopupAssetRegistry.GetAssetBundle(View.Top100PrefabName),
                Container = DialogContainer.transform
            });
        }

        public override void OnRemove()
        {
            HallOfFameModel.Update -= OnModelUpdate;
            View.Top100Button -= OnTop100Button;
        }

        [PostConstruct]
        public void RequestHallOfFameUpdate()
        {
            // Page 0 is requested as soon as injection finishes.
            HallOfFameModel.LoadData(0);
        }

        private void OnModelUpdate()
        {
            var players = HallOfFameModel.Players.ToArray();
            // Slots are capped at MaxPlayers: 10 loaded players with the default of 3 give 3
            // slots.
            View.SetSize(Mathf.Clamp(players.Length, 0, View.MaxPlayers));
            View.SetData(players);
            View.LoadImages();
            // The button appears only when the model's total count exceeds MaxPlayers, for example
            // 4 players against a limit of 3.
            View.ToggleTopPlayersButton(HallOfFameModel.PlayerCount > View.MaxPlayers);
        }
    }
}
