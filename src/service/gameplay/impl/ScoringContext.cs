/*
 * Scoring rules held as configuration. It lists the combination shapes that ScoringProcessor tries
 * against dice subsets, plus evaluators and formatters keyed by combination class. It also holds
 * the bonus amounts and a collection threshold. Lookups use the runtime type of a matched
 * combination, so every class used in Combinations needs an entry in both dictionaries.
 */
using System;
using System.Collections.Generic;
using com.telrania.dice.legends.service.gameplay.api;
using com.telrania.dice.legends.service.gameplay.impl.combinations;
using com.telrania.dice.legends.service.gameplay.impl.evaluators;

namespace com.telrania.dice.legends.service.gameplay.impl
{
	public class ScoringContext
	{
		/// <summary>
		/// Keyed by face value. MoreOfKindEvaluator multiplies by the count minus two, so three 1s
		/// give 1000 and four 4s give 800.
		/// </summary>
		private readonly IDictionary<int, int> _moreOfKindDiceCost = new Dictionary<int, int> { {1, 1000}, {2, 200}, {3, 300}, {4, 400}, {5, 500}, {6, 600} };

		/// <summary>
		/// Only faces 1 and 5 score as single dice.
		/// </summary>
		private readonly IDictionary<int, int> _scoringDiceCost = new Dictionary<int, int> { {1, 100}, {5, 50} };

		private readonly int _scoreToCollect = 300;

		private readonly int _threePairCost = 750;

		private readonly int _straightCost = 1000;
		
		public ScoringContext()
		{
			// Both ScoringDice instances share one evaluator entry because lookup is by type. This
			// order sets the order of matches within each subset.
			Combinations = new IScoringCombination[] { new ScoringDice(1), new ScoringDice(5), new MoreOfKind(3), new MoreOfKind(4), new MoreOfKind(5), new MoreOfKind(6), new ThreePair(), new Straight()};
			
			Evaluators =  new Dictionary<Type, IScoreEvaluator>
			{
				{typeof(ScoringDice), new ScoringDiceEvaluator(_scoringDiceCost)},
				{typeof(MoreOfKind), new MoreOfKindEvaluator(_moreOfKindDiceCost)},
				{typeof(ThreePair), new StaticScoreEvaluator(_threePairCost)},
				{typeof(Straight), new StaticScoreEvaluator(_straightCost)}
			};

			// Built with the same costs as the evaluators, so the formatted text agrees with the
			// evaluated score.
			Formatters = new Dictionary<Type, IScoreFormatter>
			{
				{typeof(ScoringDice), new ScoringDiceEvaluator(_scoringDiceCost)},
				{typeof(MoreOfKind), new MoreOfKindEvaluator(_moreOfKindDiceCost)},
				{typeof(ThreePair), new StaticScoreEvaluator(_threePairCost)},
				{typeof(Straight), new StaticScoreEvaluator(_straightCost)}
			};
			
			// GetBonusScore adds this for each Straight match, on top of its 1000 evaluated score.
			BonusCombinations = new Dictionary<Type, int>
			{
				{typeof(Straight), 1000}
			};
		}
		
		public readonly IEnumerable<IScoringCombination> Combinations;
		
		public readonly IDictionary<Type, IScoreEvaluator> Evaluators;
		
		public readonly IDictionary<Type, IScoreFormatter> Formatters;
		
		public readonly IDictionary<Type, int> BonusCombinations;
		
		public int ScoreToCollect { get { return _scoreToCollect; } }
	}
}
