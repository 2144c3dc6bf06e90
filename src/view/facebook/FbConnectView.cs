using System;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.facebook {
    /// <summary>
    /// Popup asking the player to connect with Facebook (also used as the reminder). Each button
    /// closes the popup, then runs its callback.
    /// </summary>
    public class FbConnectView : AnimatedDialog, IWidget {

        public class Settings {
            public Settings(Action onConnect, Action onCancel) {
                OnConnect = onConnect;
                OnCancel = onCancel;
            }

            public Action OnConnect { get; private set; }
            public Action OnCancel { get; private set; }
        }

        [SerializeField]
        private Button _connectButton;

        [SerializeField]
        private Button _closeButton;

        private Settings _settings;

        public void Setup(object data) {
            _settings = (Settings) data;

            // Cleared first so a repeated Setup doesn't run a callback twice per click.
            _connectButton.onClick.RemoveAllListeners();
            _connectButton.onClick.AddListener(OnConnect);
            _closeButton.onClick.RemoveAllListeners();
            _closeButton.onClick.AddListener(OnCancel);
        }

        private void OnConnect() {
            Close();
            if (_settings != null && _settings.OnConnect != null) _settings.OnConnect();
        }

        private void OnCancel() {
            Close();
            if (_settings != null && _settings.OnCancel != null) _settings.OnCancel();
        }
    }
}
