/*
 * N-of-a-kind combination that matches when every die in a list of exactly DiceCount dice shows
 * the same face.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl.combinations
{
	public class MoreOfKind : IScoringCombination
	{
		public MoreOfKind(int diceCount)
		{
			DiceCount = diceCount;
		}
		
		public int DiceCount { get; private set; }

		public bool Match(List<int> dices)
		{
			if (dices.Count != DiceCount)
			{
				throw new ArgumentException(string.Format("Wrong dice set. Got {0} dices but expected {1}", dices.Count, DiceCount));
			}
			
			// Comparing each die to its neighbour proves that all are equal without sorting.
			for (int i = 1; i < DiceCount; ++i)
			{
				if (dices[i - 1] != dices[i])
				{
					return false;
				}
			}

			return true;
		}
	}
}
