/*
 * Scores and formats an N-of-a-kind match from a cost table keyed by face.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl.evaluators
{
	public class MoreOfKindEvaluator : IScoreEvaluator, IScoreFormatter
	{
		private readonly IDictionary<int, int> _diceCost;

		public MoreOfKindEvaluator(IDictionary<int, int> diceCost)
		{
			_diceCost = diceCost;
		}

		public int Evaluate(IEnumerable<int> combination)
		{
			IList<int> combinationList = combination as IList<int> ?? combination.ToList();
			
			int itemCost;

			// The first die's face selects the cost, and all dice are taken to share it. A face
			// missing from the table throws with the dice listed.
			if (_diceCost.TryGetValue(combinationList[0], out itemCost) == false)
			{
				throw new ArgumentException(String.Join(",", combinationList.Select(s => s.ToString()).ToArray()));
			}

			// Three 2s give 1 × 200 = 200, and six 2s give 4 × 200 = 800.
			return (combinationList.Count - 2) * itemCost;
		}

		public string FormatScore(IEnumerable<int> combination)
		{
			var combinationList = combination.ToList();
			
			int itemCost;
			
			if (_diceCost.TryGetValue(combinationList[0], out itemCost) == false)
			{
				throw new ArgumentException(String.Join(",", combinationList.Select(s => s.ToString()).ToArray()));
			}

			string result = itemCost.ToString();
			
			// Emits count minus two terms, so four 3s give "300 + 300".
			for (int i = 1; i < combinationList.Count - 2; ++i)
			{
				result += " + " + itemCost;
			}

			return result;
		}
	}
}
