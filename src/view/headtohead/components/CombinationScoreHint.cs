using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.headtohead.components
{
	public class CombinationScoreHint : MonoBehaviour
	{
		[SerializeField]
		private Text _textField;

		public void SetScore(int score)
		{
			// A score of zero or less shows "?"; ShowScoringCombinations passes zero for unscored
			// dice.
			_textField.text = score > 0 ? score.ToString("N0"): "?";
		}
	}
}
