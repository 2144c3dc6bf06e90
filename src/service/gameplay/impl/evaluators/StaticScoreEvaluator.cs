/*
 * Gives the same fixed score to any combination, whatever dice it uses.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.service.gameplay.api;

namespace com.telrania.dice.legends.service.gameplay.impl.evaluators
{
	public class StaticScoreEvaluator : IScoreEvaluator, IScoreFormatter
	{
		private readonly int _score;

		public StaticScoreEvaluator(int score)
		{
			_score = score;
		}
		
		public int Evaluate(IEnumerable<int> combination)
		{
			return _score;
		}

		public string FormatScore(IEnumerable<int> combination)
		{
			// "N0" adds culture-specific thousands separators with no decimals, so 1000 shows as
			// "1,000" in English cultures.
			return _score.ToString("N0");
		}
	}
}
