using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.common.components {
    /// <summary>
    /// A bar filled to a fraction of its length through the fill amount of its image.
    /// </summary>
    public class ProgressBar : MonoBehaviour {
        [SerializeField]
        private Image _fill;

        public float Value { get; private set; }

        /// <summary>
        /// The value is clamped to 0..1.
        /// </summary>
        public void SetValue(float value) {
            Value = Mathf.Clamp01(value);

            if (_fill != null) {
                _fill.fillAmount = Value;
            }
        }
    }
}
