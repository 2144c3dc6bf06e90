/*
 * Turns every finished-jackpot push it receives into a result notification that carries the push's
 * game template, and never declines one.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.notification.impl.notification;

namespace com.telrania.dice.legends.service.notification.creator
{
	public class JackpotNotificationCreator : NotificationCreator<FinishJackpotPush>
	{
		protected override bool TryCreateNotification(FinishJackpotPush message, out object notification)
		{
			notification = new JackpotResultNotification(message.GameTemplate);
			return true;
		}
	}
}
