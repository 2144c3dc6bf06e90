/*
 * Loads the game template icon into a TournamentNotification. It listens for SettedUp and also
 * loads right away when GameTemplate is already set, so the icon is fetched whether Setup runs
 * before or after the mediator registers.
 */
using com.telrania.dice.legends.service.assetmanagement.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.common.components.notification
{
    public class TournamentNotificationMediator : Mediator
    {
        [Inject]
        public IAssetProvider AssetProvider { get; set; }
        
        [Inject]
        public TournamentNotification View { get; set; }
        
        public override void OnRegister()
        {
            View.SettedUp += LoadGameTemplateIcon;
            
            if (View.GameTemplate != null)
                LoadGameTemplateIcon();
        }

        public override void OnRemove()
        {
            View.SettedUp -= LoadGameTemplateIcon;
        }

        private void LoadGameTemplateIcon()
        {
            // The loaded prefab is passed straight to SetIcon, which instantiates it under the
            // icon container.
            AssetProvider.LoadAsset<GameObject>(View.GameTemplate.AssetName, View.GameTemplate.BundleName, View.SetIcon);
        }
    }
}
