/*
 * Level-up notification widget: Setup casts its payload to LevelUpNotification and writes the new
 * level and the bonus coin amount into two text fields.
 */
using com.telrania.dice.legends.service.notification.impl.notification;
using com.telrania.dice.legends.view.common.widgets;
using TMPro;
using UnityEngine;

namespace com.telrania.dice.legends.view.common.components.notification
{
    public class LevelUpNotificationView : MonoBehaviour, IWidget
    {
        [SerializeField]
        private TextMeshProUGUI _level;
        [SerializeField]
        private TextMeshProUGUI _bonusCoins;

        public void Setup(object data)
        {
            // Any payload that isn't a LevelUpNotification makes this cast throw
            // InvalidCastException.
            var notification = (LevelUpNotification) data;
            _level.text = notification.Level.ToString();
            // "N0" adds group separators and drops decimals using the current culture, so 12500
            // shows as "12,500" under an English culture.
            _bonusCoins.text = notification.BonusCoins.ToString("N0");
        }
    }
}
