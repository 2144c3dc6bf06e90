/*
 * Immutable record of a finished jackpot, holding only its game template for displaying the
 * result.
 */
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.service.notification.impl.notification
{
	public class JackpotResultNotification
	{
		public readonly GameTemplate GameTemplate;

		public JackpotResultNotification(GameTemplate gameTemplate)
		{
			GameTemplate = gameTemplate;
		}
	}
}
