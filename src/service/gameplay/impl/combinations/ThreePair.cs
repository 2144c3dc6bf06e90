/*
 * Six-die combination that matches three pairs with three different faces.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl.combinations
{
	public class ThreePair : IScoringCombination
	{
		public int DiceCount
		{
			get { return 6; }
		}

		public bool Match(List<int> dices)
		{
			if (dices.Count != 6)
			{
				throw new ArgumentException("Wrong dice count");
			}

			// Sorts the caller's list in place, so a stored ThreePair match keeps its dice in
			// sorted order.
			dices.Sort();

			// The inequality checks reject four or six of a kind, such as [2,2,2,2,3,3].
			return dices[0] == dices[1] && dices[2] == dices [3] && dices [4] == dices [5]
				&& dices[0] != dices[2] && dices [2] != dices [4];
		}
	}
}
