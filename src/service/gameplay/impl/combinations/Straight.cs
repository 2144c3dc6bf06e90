/*
 * Six-die combination that matches when all six dice show different faces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl.combinations
{
	public class Straight : IScoringCombination
	{
		public int DiceCount
		{
			get { return 6; }
		}

		public bool Match(List<int> dices)
		{
			if (dices.Count != 6)
			{
				throw new ArgumentException();
			}
			
			int val = 0;

			// Face d sets bit d - 1, so a repeated face finds its bit already set and fails.
			foreach (int mask in dices.Select(d => 1 << (d - 1)))
			{
				if ((val & mask) != 0)
				{
					return false;
				}

				val |= mask;
			}

			return true;
		}
	}
}
