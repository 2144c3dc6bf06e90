using UnityEngine;

namespace com.telrania.dice.legends.view.common.components {
    /// <summary>
    /// A bar drawn with a sliced image: the fill is stretched to the given share of the bar's
    /// width instead of being clipped.
    /// </summary>
    public class SlicedProgressBar : MonoBehaviour {
        [SerializeField]
        private RectTransform _bar;

        [SerializeField]
        private RectTransform _fill;

        /// <summary>
        /// The value is clamped to 0..1.
        /// </summary>
        public void SetValue(float value) {
            var width = _bar.rect.width * Mathf.Clamp01(value);
            _fill.sizeDelta = new Vector2(width, _fill.sizeDelta.y);
        }
    }
}
