/*
 * Scores and formats a single scoring die from a cost table keyed by face.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl.evaluators
{
	public class ScoringDiceEvaluator : IScoreEvaluator, IScoreFormatter
	{
		private readonly IDictionary<int, int> _diceCost;

		public ScoringDiceEvaluator(IDictionary<int, int> diceCost)
		{
			_diceCost = diceCost;
		}
		
		public int Evaluate(IEnumerable<int> combination)
		{
			IList<int> combinationList = combination as IList<int> ?? combination.ToList();
			
			int itemCost;

			// Only faces present in the table (1 and 5 in ScoringContext) are accepted. Any other
			// face throws with the dice listed.
			if (_diceCost.TryGetValue(combinationList[0], out itemCost) == false)
			{
				throw new ArgumentException(String.Join(",", combinationList.Select(s => s.ToString()).ToArray()));
			}

			// Only the first die counts, regardless of list length.
			return itemCost;
		}

		public string FormatScore(IEnumerable<int> combination)
		{
			var combinationList = combination.ToList();

			int itemCost;
			
			if (_diceCost.TryGetValue(combinationList[0], out itemCost) == false)
			{
				throw new ArgumentException(String.Join(",", combinationList.Select(s => s.ToString()).ToArray()));
			}

			return itemCost.ToString();
		}
	}
}
