/*
 * Creates a level-up notification from a progress push only when the transaction is the level-up
 * bonus, carrying the new level, bonus amount and unlocked games; other progress pushes produce
 * none.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.notification.impl.notification;

namespace com.telrania.dice.legends.service.notification.creator
{
	public class LevelUpNotificationCreator : NotificationCreator<ProgressDataPush>
	{
		protected override bool TryCreateNotification(ProgressDataPush message, out object notification)
		{
			if (message.TransactionType != BalanceTransactionType.LEVEL_UP_BONUS)
			{
				notification = null; 
				return false;
			}

			notification = new LevelUpNotification(message.UserBalance.Level, message.Amount, message.UnlockGameTemplate);
			return true;
		}
	}
}
