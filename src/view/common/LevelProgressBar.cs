/*
 * Shows a level number and a progress percentage, and exposes the two tweens for other code to
 * animate them. Both properties are write-only and format their value straight into text.
 */
using TMPro;
using UnityEngine;
using com.telrania.dice.legends.view.common.tween;

namespace com.telrania.dice.legends.view.common {
    [RequireComponent(typeof(Tween))]
    public class LevelProgressBar : MonoBehaviour {
        [SerializeField]
        private TextMeshProUGUI _levelProgress;

        [SerializeField]
        private TextMeshProUGUI _level;

        [SerializeField]
        private Tween _levelProgressTween;

        [SerializeField]
        private Tween _levelTween;

        public Tween LevelProgressTween {
            get { return _levelProgressTween; }
        }

        public Tween LevelTween {
            get { return _levelTween; }
        }

        public float LevelProgress {
            // The value is clamped to 0..1 and then formatted as a whole percent. For example,
            // 0.456 shows as 46 percent, and 1.7 shows as 100 percent; the sign and spacing follow
            // the current culture.
            set { _levelProgress.text = Mathf.Clamp01(value).ToString("P0"); }
        }

        public float Level {
            // The value is floored, so 3.9 shows "3" and -0.5 shows "-1".
            set { _level.text = Mathf.FloorToInt(value).ToString(); }
        }
    }
}
