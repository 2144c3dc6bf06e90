/*
 * Setup reads the popup data as a Settings object, fills the title and text, and shows the OK
 * button or the Yes/No pair according to ButtonsType. The button listeners are added once in Awake
 * and read _settings only when clicked, so a dialog can be set up again without stacking
 * callbacks. Optional labels apply by position, and a missing or null label leaves that button's
 * caption as it already is.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using com.telrania.dice.legends.view.common.widgets;
using com.telrania.dice.legends.view.overlay.popup;

namespace com.telrania.dice.legends.view.common.components {
    /// <summary>
    /// General message popup: a title, a text and either one OK button or a Yes/No pair. A button
    /// runs its callback, then closes the dialog.
    /// </summary>
    public class Dialog : AnimatedDialog, IWidget {
        public enum ButtonsType {
            Ok,
            YesNo
        }

        public class Settings {
            /// <summary>
            /// Labels, when given, replace the button captions in order: OK alone, or Yes then No.
            /// </summary>
            public Settings(string title, string text, Action yes, Action no = null, ButtonsType buttons = ButtonsType.Ok, params string[] labels) {
                Title = title;
                Text = text;
                Yes = yes;
                No = no;
                Buttons = buttons;
                Labels = labels;
            }

            public string Title { get; private set; }
            public string Text { get; private set; }
            /// <summary>
            /// Run by the OK button as well as by Yes.
            /// </summary>
            public Action Yes { get; private set; }
            public Action No { get; private set; }
            public ButtonsType Buttons { get; private set; }
            public string[] Labels { get; private set; }
        }

        [SerializeField]
        private TextMeshProUGUI _title;

        [SerializeField]
        private TextMeshProUGUI _text;

        [SerializeField]
        private Button _okButton;

        [SerializeField]
        private Button _yesButton;

        [SerializeField]
        private Button _noButton;

        private Settings _settings;

        protected override void Awake() {
            base.Awake();
            // OK and Yes share one handler, so both run Settings.Yes.
            _okButton.onClick.AddListener(OnYes);
            _yesButton.onClick.AddListener(OnYes);
            _noButton.onClick.AddListener(OnNo);
        }

        public void Setup(object data) {
            // Any object that is not a Settings makes this cast throw.
            _settings = (Settings)data;
            _title.text = _settings.Title;
            _text.text = _settings.Text;

            // Exactly one group is visible: OK alone for Ok, Yes and No together for YesNo.
            var yesNo = _settings.Buttons == ButtonsType.YesNo;
            _okButton.gameObject.SetActive(!yesNo);
            _yesButton.gameObject.SetActive(yesNo);
            _noButton.gameObject.SetActive(yesNo);

            // A null labels array is treated as empty, so every caption keeps its current text.
            var labels = _settings.Labels ?? new string[0];
            if (yesNo) {
                // Labels index by position within the pair: with YesNo and labels {"Sure"}, Yes
                // reads "Sure" and No keeps its caption.
                SetLabel(_yesButton, labels, 0);
                SetLabel(_noButton, labels, 1);
            } else {
                SetLabel(_okButton, labels, 0);
            }
        }

        private static void SetLabel(Button button, string[] labels, int index) {
            // Out-of-range and null entries are skipped rather than blanking the caption; the
            // caption is the first TextMeshProUGUI found on the button or below it.
            if (index >= labels.Length || labels[index] == null) return;
            var caption = button.GetComponentInChildren<TextMeshProUGUI>();
            if (caption != null)
                caption.text = labels[index];
        }

        private void OnYes() {
            // A click before any Setup, or a null callback, still reaches Close.
            if (_settings != null && _settings.Yes != null)
                _settings.Yes();
            // Close comes after the callback, so an exception thrown by the callback leaves the
            // dialog open.
            Close();
        }

        private void OnNo() {
            if (_settings != null && _settings.No != null)
                _settings.No();
            Close();
        }
    }
}
