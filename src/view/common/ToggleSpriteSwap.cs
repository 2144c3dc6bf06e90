/*
 * Keeps an Image's sprite in step with the Toggle on the same object, showing one assigned sprite
 * when on and the other when off, while the component is enabled.
 */
namespace com.telrania.dice.legends.view.common {
    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent (typeof (Toggle))]
    public class ToggleSpriteSwap : MonoBehaviour {
        [SerializeField]
        private Sprite _spriteOn;
        [SerializeField]
        private Sprite _spriteOff;

        [SerializeField]
        private Image _targetGraphics;

        private Toggle _toggle;

        public void Awake () {
            _toggle = GetComponent<Toggle> ();
        }

        public void OnEnable () {
            _toggle.onValueChanged.AddListener (OnToggleValueChanged);

            // Applies the current state at once, because changes made while disabled were not
            // heard.
            OnToggleValueChanged (_toggle.isOn);
        }

        public void OnDisable () {
            _toggle.onValueChanged.RemoveListener (OnToggleValueChanged);
        }

        private void OnToggleValueChanged (bool value) {
            _targetGraphics.sprite = value ? _spriteOn : _spriteOff;
        }
    }
}
