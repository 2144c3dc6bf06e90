/*
 * A dialog that shows the app version and the user id, and opens the support and legal pages in
 * the browser. Awake sets the version text and closes the dialog on the close button. Setup takes
 * a Settings object, wires the four link buttons and writes the user id.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;

namespace com.telrania.dice.legends.view.common.components {
    public class AboutDialog : AnimatedDialog, IWidget {
        public class Settings {
            /// <summary>
            /// The support link defaults to a fixed address unless the caller passes another one.
            /// </summary>
            public Settings(long userId, string customerSupport = "https://support.publisher.example/dice_legends_support_pc_main.do") {
                UserId = userId;
                CustomerSupport = customerSupport;
            }

            public long UserId { get; private set; }
            public string CustomerSupport { get; private set; }
        }

        [SerializeField]
        private Button _telraniaLink;
        
        [SerializeField]
        private Button _customerSupport;

        [SerializeField]
        private Button _termsOfService;

        [SerializeField]
        private Button _privacyPolicy;

        [SerializeField]
        private Button _closeButton;

        [SerializeField]
        private TextMeshProUGUI _version;

        [SerializeField]
        private TextMeshProUGUI _userId;

        protected override void Awake() {
            base.Awake();
            _version.text = string.Format("Version {0}", RuntimeConfig.VersionLabel);
            _closeButton.onClick.AddListener(Close);
        }
        
        public void Setup(object data) {
            // Throws InvalidCastException for any other type. A null data value fails once
            // settings.UserId is read below.
            var settings = (Settings)data;
            // Listeners are added on each call, and none are removed here.
            _telraniaLink.onClick.AddListener(() => Application.OpenURL(RuntimeConfig.TelraniaUrl));
            // The lambda captures this Settings, so the support address comes from the caller,
            // while the other three come from RuntimeConfig.
            _customerSupport.onClick.AddListener(() => Application.OpenURL(settings.CustomerSupport));
            _termsOfService.onClick.AddListener(() => Application.OpenURL(RuntimeConfig.TermsOfService));
            _privacyPolicy.onClick.AddListener(() => Application.OpenURL(RuntimeConfig.PrivacyPolicy));

            _userId.text = string.Format("UserId {0}", settings.UserId);
        }
    }
}
