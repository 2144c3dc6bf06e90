/*
 * Drives a pop-up menu of settings toggles and buttons, exposing them read-only for other code to
 * wire up. Awake caches the menu's RectTransform and the root canvas camera, which Update uses to
 * check each left mouse release; a release outside the menu's rectangle calls Hide. Enabled is
 * raised each time the object becomes active, and Hide both deactivates it and switches the main
 * toggle off.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.common {
    public class ContextMenuView : strange.extensions.mediation.impl.View {
        /// <summary>
        /// Raised from OnEnable, so it fires on every activation, not just the first.
        /// </summary>
        public event Action Enabled;

        [SerializeField]
        private Toggle _mainToggleButton;

        [SerializeField]
        private Toggle _soundToggle;

        [SerializeField]
        private Toggle _musicToggle;

        [SerializeField]
        private GameObject _fbContainer;

        [SerializeField]
        private Button _fbConnect;

        [SerializeField]
        private Button _fbDisconnect;

        [SerializeField]
        private Button _gameRulesButton;

        [SerializeField]
        private Button _aboutButton;

        [SerializeField]
        private Button _rateUsButton;

        public Toggle MainToggleButton {
            get { return _mainToggleButton; }
        }

        public Toggle SoundToggle {
            get { return _soundToggle; }
        }

        public Toggle MusicToggle {
            get { return _musicToggle; }
        }

        public Button FbConnectButton {
            get { return _fbConnect; }
        }

        public Button FbDisconnectButton {
            get { return _fbDisconnect; }
        }

        public Button GameRulesButton {
            get { return _gameRulesButton; }
        }

        public Button AboutButton {
            get { return _aboutButton; }
        }

        public Button RateUsButton {
            get { return _rateUsButton; }
        }

        private RectTransform _transform;
        private Camera _camera;

        /// <summary>
        /// One container holds both the connect and the disconnect button, so this shows or hides
        /// the pair together.
        /// </summary>
        public void ToggleSignButton(bool value) {
            _fbContainer.SetActive(value);
        }

        protected override void Awake() {
            base.Awake();
            _transform = GetComponent<RectTransform>();
            // First throws if no parent canvas is a root canvas. For a Screen Space Overlay
            // canvas, worldCamera is normally null, which is the camera value
            // RectangleContainsScreenPoint expects in that mode.
            _camera = GetComponentsInParent<Canvas>().First(c => c.isRootCanvas).worldCamera;
        }

        public void OnEnable() {
            if (Enabled != null) {
                Enabled();
            }
        }

        public void Update() {
            // Only the frame the left button is released counts, so a press outside followed by a
            // release inside keeps the menu open.
            if (Input.GetMouseButtonUp(0) && !RectTransformUtility.RectangleContainsScreenPoint(_transform, Input.mousePosition, _camera)) {
                Hide();
            }
        }

        /// <summary>
        /// Turning the main toggle off after hiding keeps it in step with the menu, and any
        /// listeners on its value change run here.
        /// </summary>
        public void Hide() {
            gameObject.SetActive(false);
            if (_mainToggleButton.isOn) {
                _mainToggleButton.isOn = false;
            }
        }
    }
}
