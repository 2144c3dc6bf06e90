using System;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.facebook {
    /// <summary>
    /// Popup shown when connecting with Facebook gave the player a bonus. OK closes it, then runs
    /// the close callback.
    /// </summary>
    public class FbSuccessView : AnimatedDialog, IWidget {

        public class Settings {
            /// <summary>
            /// A negative bonus means the amount is not known: the popup then names none.
            /// </summary>
            public Settings(int bonus, Action onClose) {
                Bonus = bonus;
                OnClose = onClose;
            }

            public int Bonus { get; private set; }
            public Action OnClose { get; private set; }
        }

        [SerializeField]
        private TextMeshProUGUI _text;

        [SerializeField]
        private Button _okButton;

        private Settings _settings;

        public void Setup(object data) {
            _settings = (Settings) data;

            _text.text = _settings.Bonus >= 0
                ? string.Format("Your Facebook account is connected.\nYou got {0:N0} coins!", _settings.Bonus)
                : "Your Facebook account is connected.\nYou got a bonus!";

            _okButton.onClick.RemoveAllListeners();
            _okButton.onClick.AddListener(OnOk);
        }

        private void OnOk() {
            Close();
            if (_settings != null && _settings.OnClose != null) _settings.OnClose();
        }
    }
}
