/*
 * A single selectable tournament round card. SetRoundTemplate keeps the template and fills in the
 * round number, player count, prize and cost. The card's toggle recolours the labels and icons
 * whenever its value changes. RoundSelectionBar reads Template and Toggle to group the cards and
 * learn which round is picked.
 */
using com.telrania.dice.legends.model.dto;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.tournament.components
{
    public class RoundComponent : MonoBehaviour
    {
        [SerializeField] private TMPro.TextMeshProUGUI _labelRoundNumber;
        [SerializeField] private Image _playersIcon;
        [SerializeField] private TMPro.TextMeshProUGUI _labelPlayerCount;
        [SerializeField] private Image _prizeIcon;
        [SerializeField] private TMPro.TextMeshProUGUI _prizeLabel;
        [SerializeField] private TMPro.TextMeshProUGUI _prizeValue;
        [SerializeField] private TMPro.TextMeshProUGUI _moreValue;
        [SerializeField] private Toggle _roundsToggle;

        public Toggle Toggle
        {
            get { return _roundsToggle; }
        }

        public RoundTemplate Template { get; private set; }

        public void Awake()
        {
            // The listener is added in Awake, so each later change of the toggle value restyles
            // the card.
            _roundsToggle.onValueChanged.AddListener(OnValueChanged);
        }

        private void OnValueChanged(bool value)
        {
            if (value)
            {
                // Selected: everything is opaque, with yellow used only for the player count and
                // the prize label.
                _labelRoundNumber.color = Color.white;
                _playersIcon.color = Color.white;
                _labelPlayerCount.color = Color.yellow;
                _prizeIcon.color = Color.white;
                _prizeLabel.color = Color.yellow;
                _prizeValue.color = Color.white;
                _moreValue.color = Color.white;
            }
            else
            {
                // Unselected: the icons turn white at 30 % alpha, while the text keeps its colour
                // and only has its alpha lowered to 0.3.
                var color = Color.white;
                color.a = 0.3f;
                _labelRoundNumber.alpha = 0.3f;
                _playersIcon.color = color;
                _labelPlayerCount.alpha = 0.3f;
                _prizeIcon.color = color;
                _prizeLabel.alpha = 0.3f;
                _prizeValue.alpha = 0.3f;
                _moreValue.alpha = 0.3f;
            }
        }

        public void SetRoundTemplate(RoundTemplate template)
        {
            Template = template;
            _labelRoundNumber.text = string.Format("ROUND {0} -", template.RoundNumber);
            _labelPlayerCount.text = string.Format("{0}", template.UserSize);
            _prizeValue.text = template.Prize.ToString("N0");
            // Only the template with RoundNumber 1 starts switched on.
            _roundsToggle.isOn = template.RoundNumber == 1;
            _moreValue.text = template.Cost.ToString("N0");
        }
    }
}
