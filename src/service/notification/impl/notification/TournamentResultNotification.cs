/*
 * Immutable tournament result with the game template, whether the player won, and the prize, all
 * set once by the constructor.
 */
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.service.notification.impl.notification
{
	public class TournamentResultNotification
	{
		public readonly GameTemplate GameTemplate;
		public readonly bool IsWin;
		public readonly double Prize;

		public TournamentResultNotification(GameTemplate gameTemplate, bool isWin, double prize)
		{
			GameTemplate = gameTemplate;
			IsWin = isWin;
			Prize = prize;
		}
	}
}
