/*
 * Single-die combination that matches when the one die shows the configured face.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl.combinations
{
	public class ScoringDice : IScoringCombination
	{
		public readonly int FaceValue;

		public ScoringDice(int faceValue)
		{
			FaceValue = faceValue;
		}
		
		public int DiceCount
		{
			get { return 1; }
		}

		public bool Match(List<int> dices)
		{
			// The processor only passes one-die subsets here.
			if (dices.Count != 1)
			{
				throw new ArgumentException();
			}

			return dices[0] == FaceValue;
		}
	}
}
