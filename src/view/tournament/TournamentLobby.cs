/*
 * Scene root for the tournament lobby: on Awake it builds and starts a TournamentLobbyContext with
 * automatic mapping, then hides the sign button in the dropdown menu.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.assetmanagement.api;
using com.telrania.dice.legends.view.common;
using com.telrania.dice.legends.view.common.components;
using com.telrania.dice.legends.view.common.components.api;
using com.telrania.dice.legends.view.lobby.tournament;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace com.telrania.dice.legends.view.tournament
{
    public class TournamentLobby : ContextView
    {
        [SerializeField]
        private AssetRegistry _popupAssetRegistry;

        [SerializeField]
        protected ContextMenuView _dropdownMenu;

        /// <summary>
        /// Read by TournamentLobbyContext both in its constructor and when binding IAssetRegistry.
        /// </summary>
        public AssetRegistry PopupAssetRegistry
        {
            get { return _popupAssetRegistry; }
        }

        public void Awake()
        {
            context = new TournamentLobbyContext(this, true);
            context.Start();

            _dropdownMenu.ToggleSignButton(false);
        }
    }
}
