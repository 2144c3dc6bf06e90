using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.common.tween
{
    /// <summary>
    /// Writes the tweened value as a fraction of Denominator, e.g. "6/10".
    /// </summary>
    public class FractionSampler : TweenSampler
    {
        [SerializeField]
        private TextMeshProUGUI _text;

        public int Denominator { get; set; }

        public override void Sample(float value)
        {
            _text.text = string.Format("{0}/{1}", Mathf.RoundToInt(value), Denominator);
        }
    }
}
