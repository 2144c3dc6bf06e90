/*
 * Shows one row of round history: the round number, the score, a farkle marker and an optional
 * bonus or penalty badge. Setup fills the whole row, and SetAdditionalScore can update the badge
 * by itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.gameplay.userpanel.components
{
    public class GameplayRoundHistoryItem : MonoBehaviour
    {
        [SerializeField]
        public TextMeshProUGUI Number = default(TextMeshProUGUI);
        [SerializeField]
        public TextMeshProUGUI Score = default(TextMeshProUGUI);
        [SerializeField]
        private Image _farkle = default(Image);
        [SerializeField]
        private Image _additionalScore = default(Image);
        [SerializeField]
        private TextMeshProUGUI _additionalScoreLabel = default(TextMeshProUGUI);
        [SerializeField]
        private Sprite _scoreBonus = default(Sprite);
        [SerializeField]
        private Sprite _scorePenalty = default(Sprite);
        [SerializeField]
        private Color _red = default(Color);
        [SerializeField]
        private Color _green = default(Color);

        public void Setup(int round, int score, int additionalScore, bool farkle)
        {
            Number.alpha = 1;
            // round is zero-based, so round 0 is shown as "1".
            Number.text = (round + 1).ToString();
            Score.text = score.ToString("N0");

            // The score text is hidden for a farkle and whenever additionalScore is negative.
            Score.gameObject.SetActive(!farkle && additionalScore >= 0);
            _farkle.gameObject.SetActive(farkle);

            SetAdditionalScore(additionalScore);
        }

        public void SetAdditionalScore(int score)
        {
            // A zero adjustment hides the badge entirely.
            if (score == 0)
            {
                _additionalScore.gameObject.SetActive(false);
                return;
            }
            _additionalScore.gameObject.SetActive(true);

            if (score > 0)
            {
                _additionalScore.sprite = _scoreBonus;
                // Positive values get a plus sign and green text, for example 1500 shown as
                // "+1,500" in a culture using comma grouping. Negative values already carry their
                // minus sign and use the penalty sprite in red.
                _additionalScoreLabel.text = "+" + score.ToString("N0");
                _additionalScoreLabel.color = _green;
            }
            else
            {
                _additionalScore.sprite = _scorePenalty;
                _additionalScoreLabel.text = score.ToString("N0");
                _additionalScoreLabel.color = _red;
            }
        }

    }
}
