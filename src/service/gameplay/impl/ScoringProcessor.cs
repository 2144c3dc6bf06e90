/*
 * Finds scoring combinations in a roll of up to six dice. It treats every non-empty subset of dice
 * positions as a bitmask and tests each combination whose DiceCount equals the subset size.
 * Matches are scored and formatted through ScoringContext by combination type.
 * GetBestScoringMatchSet then builds a set of matches that use disjoint dice: it starts from the
 * highest-scoring match, adds more greedily, and repeats until a pass changes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.service.gameplay.api;
using UnityEngine;

namespace com.telrania.dice.legends.service.gameplay.impl
{
	public class ScoringProcessor : IScoringProcessor
	{
		[Inject]
		public ScoringContext ScoringContext { get; set; }

		public bool AnyScoringCombination(IEnumerable<int> dices)
		{
			var dicesList = dices as IList<int> ?? dices.ToList();
				
			if (dices == null || dicesList.Count > 6)
			{
				throw new ArgumentException();
			}

			// Bit j of i selects die j; for three dice, i = 5 (binary 101) selects dice 0 and 2.
			// The count runs up to 2^6 - 1 = 63 at most.
			for (int i = 1; i < Mathf.Pow(2, dicesList.Count); ++i)
			{
				List<int> diceSet = new List<int>(dicesList.Where((t, j) => (i & (1 << j)) != 0));

				// Here we apply scoring rules
				if (ScoringContext.Combinations.Where(c => c.DiceCount == diceSet.Count).Any(c => c.Match(diceSet)))
				{
					// Returns on the first match. An empty roll never enters the loop and gives
					// false.
					return true;
				}
			}
			
			return false;
		}
		
		public int GetBonusScore(IEnumerable<ICombinationMatch> combinationMatches)
		{
			Func<Type, int> combinationBonus = combinationType =>
			{
				int bonus;
				
				ScoringContext.BonusCombinations.TryGetValue(combinationType, out bonus);
				
				return bonus;
			};
			
			// Types with no bonus entry add 0, and a null input gives 0.
			return combinationMatches == null ? 0 : combinationMatches.Sum(m => combinationBonus(m.Combination));
		}

		public IEnumerable<ICombinationMatch> GetScoringCombinations(IEnumerable<int> dices)
		{
			var dicesList = dices as IList<int> ?? dices.ToList();

			// This check, unlike AnyScoringCombination's, also rejects faces outside 1 to 6.
			if (dices == null || 
			    dicesList.Count > 6  || 
			    dicesList.Any(d => d < 1 || d > 6))
			{
				throw new ArgumentException();
			}

			var scoringCombinations = new List<ICombinationMatch>();

			for (int i = 1; i < Mathf.Pow(2, dicesList.Count); ++i)
			{
				// Equal faces at different positions give separate matches: a roll of [1,1] yields
				// two single-1 matches worth 100 each.
				var diceSet = new List<int>(dicesList.Where((t, j) => (i & (1 << j)) != 0));;
					
				foreach (IScoringCombination c in ScoringContext.Combinations.Where(c => c.DiceCount == diceSet.Count))
				{
					if (!c.Match(diceSet))
					{
						continue;
					}
						
					// Here we apply scoring rules
					Type combinationType = c.GetType();
					
					// A combination type missing from either dictionary throws
					// KeyNotFoundException here.
					var match = new CombinationMatch(combinationType, diceSet, ScoringContext.Evaluators[combinationType].Evaluate(diceSet), ScoringContext.Formatters[combinationType].FormatScore(diceSet));
					
					scoringCombinations.Add(match);
				}
			}

			return scoringCombinations;
		}
		
		public IEnumerable<ICombinationMatch> GetBestScoringMatchSet(IEnumerable<int> dices)
		{
			var dicesList = dices as IList<int> ?? dices.ToList();

			List<ICombinationMatch> scoringMatches = GetScoringCombinations(dicesList).ToList();
			
			// Returns null, not an empty set, when nothing scores.
			return scoringMatches.Any() ? GetBestScoringMatchSet(dicesList, scoringMatches) : null;
		}

		public IEnumerable<ICombinationMatch> GetBestScoringMatchSet(IEnumerable<int> dices, IEnumerable<ICombinationMatch> combinationMatches)
		{
			var dicesList = dices as IList<int> ?? dices.ToList();
			
			// When the caller passes a List, it is sorted in place and the caller sees the new
			// order.
			var sourceCombinationMatches = combinationMatches as List<ICombinationMatch> ?? combinationMatches.ToList();

			sourceCombinationMatches.Sort((lhs, rhs) => rhs.Score.CompareTo(lhs.Score));

			// Requires at least one match. The overload above only calls here when one exists.
			IEnumerable<ICombinationMatch> bestScoringMatchSet = new List<ICombinationMatch> { sourceCombinationMatches[0] };
			
			int bestScore = sourceCombinationMatches[0].Score;

			// Each pass starts from the current best set, removes its dice, then adds remaining
			// matches in descending score while their dice are still free. For the roll
			// [1,1,1,5,2,3], three 1s (1000) go first. The single 1s no longer fit, and the 5 adds
			// 50, for 1050. The next pass finds the same set and stops.
			while (true)
			{
				IEnumerable<int> diceSet = dicesList.ToList();

				List<ICombinationMatch> matchSet = bestScoringMatchSet.ToList();
				
				int cumulativeScore = bestScore;
				
				// The best set's matches were chosen disjointly from this same roll, so their dice
				// always fit.
				if (bestScoringMatchSet.Any(m => AddCombination(m.Dice, ref diceSet) == false))
				{
					throw new Exception("Must be unreachable");
				}

				// Contains uses struct field equality, where each match's Dice list compares by
				// reference. Matches from different subsets therefore stay distinct.
				foreach (ICombinationMatch m in sourceCombinationMatches.Where(m => matchSet.Contains(m) == false))
				{
					if (AddCombination(m.Dice, ref diceSet) == false)
					{
						continue;
					}
					
					cumulativeScore += m.Score;
					
					matchSet.Add(m);
				}

				if (cumulativeScore < bestScore)
				{
					continue;
				}

				// A pass that adds nothing leaves the set unchanged, which ends the loop.
				if (cumulativeScore == bestScore && bestScoringMatchSet.SequenceEqual(matchSet))
				{
					break;
				}
						
				bestScoringMatchSet = matchSet;

				bestScore = cumulativeScore;
			}
			
			return bestScoringMatchSet;
		}

		/// <summary>
		/// Removes one die per entry from a copy and replaces the caller's sequence only if all
		/// removals succeed. For example, [1,1] against [1,5] fails on the second 1, leaving dices
		/// as it was.
		/// </summary>
		private static bool AddCombination(IEnumerable<int> combination, ref IEnumerable<int> dices)
		{
			var diceSet = new List<int>(dices);
					
			if (combination.Any(d => diceSet.Remove(d) == false))
			{
				return false;
			}
					
			dices = diceSet;

			return true;
		}

		public string FormatCombinationScore(ICombinationMatch combination)
		{
			return ScoringContext.Formatters[combination.Combination].FormatScore(combination.Dice);
		}
	}
}
