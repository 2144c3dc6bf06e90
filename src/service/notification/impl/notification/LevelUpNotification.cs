/*
 * Immutable level-up record with the new level, bonus coins and unlocked games; the fields cannot
 * be reassigned, but the games sequence is stored as given, not copied.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.model.dto;

namespace com.telrania.dice.legends.service.notification.impl.notification
{
	public class LevelUpNotification
	{
		public readonly int Level;
		public readonly double BonusCoins;
		public readonly IEnumerable<GameTemplate> UnlockedGames;

		public LevelUpNotification(int level, double bonusCoins, IEnumerable<GameTemplate> unlockedGames)
		{
			Level = level;
			BonusCoins = bonusCoins;
			UnlockedGames = unlockedGames;
		}
	}
}
