/*
 * Turns each tournament-finish push into a result notification: place 1 counts as a win, any other
 * place as a loss, and the prize is passed on unchanged.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.notification.impl.notification;

namespace com.telrania.dice.legends.service.notification.creator
{
	public class TournamentNotificationCreator : NotificationCreator<TournamentFinishGamePush>
	{
		protected override bool TryCreateNotification(TournamentFinishGamePush message, out object notification)
		{
			notification = new TournamentResultNotification(message.GameTemplate, message.Place == 1, message.Prize);
			return true;
		}
	}
}
