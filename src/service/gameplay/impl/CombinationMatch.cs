/*
 * Immutable value for one scored combination: the combination class that matched, the dice it
 * used, its score and its display text.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl
{
	public struct CombinationMatch : ICombinationMatch
	{		
		public CombinationMatch(Type combination, IEnumerable<int> dices, int score, string formattedScore)
		{
			Combination = combination;
			// The dice sequence is stored as given, not copied. ScoringProcessor passes a fresh
			// list for each subset.
			Dice = dices;
			Score = score;
			FormattedScore = formattedScore;
		}
		
		public Type Combination { get; private set; }

		public IEnumerable<int> Dice { get; private set; }

		public int Score  { get; private set; }

		public string FormattedScore { get; private set;}
	}
}
