/*
 * Shows a hint: Setup writes the given string into the TextMeshPro text field.
 */
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.common {
    public class Hint : MonoBehaviour {
        [SerializeField]
        private TextMeshProUGUI _textField;

        public void Setup(string text) {
            _textField.text = text;
        }
    }
}
