/*
 * Shows a jackpot result as a notification widget whose text names the game template id. A
 * template with Id 42 gives "template:42".
 */
using com.telrania.dice.legends.view.common.widgets;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.common.components.notification
{
    /// <summary>
    /// Expects a JackpotResultNotification payload; any other type throws InvalidCastException.
    /// </summary>
    public class JackpotNotification : MonoBehaviour, IWidget
    {
        [SerializeField]
        private TextMeshProUGUI _textField;
        [SerializeField]
        private RectTransform _iconContainer;
        
        public void Setup(object data)
        {
            var notification = (com.telrania.dice.legends.service.notification.impl.notification.JackpotResultNotification) data;
            // Only the template id reaches the widget; no other field of the payload is shown.
            _textField.text = string.Format("template:{0}", notification.GameTemplate.Id);
        }
    }
}
