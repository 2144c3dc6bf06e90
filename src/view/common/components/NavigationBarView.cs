using System;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.common.components
{
    /// <summary>
    /// Top bar of the screens away from the lobby, with the button that leads back to it.
    /// </summary>
    public class NavigationBarView : View
    {
        [SerializeField]
        private Button _lobbyButton;

        public event Action LobbyClick;

        protected override void Awake()
        {
            base.Awake();
            _lobbyButton.onClick.AddListener(OnLobbyClick);
        }

        public void SetLobbyButtonEnabled(bool enabled)
        {
            _lobbyButton.interactable = enabled;
        }

        private void OnLobbyClick()
        {
            if (LobbyClick != null)
                LobbyClick();
        }
    }
}
