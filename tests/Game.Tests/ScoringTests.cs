/*
 * Checks how ScoringProcessor picks the scoring dice of a roll. GetBestScoringMatchSet returns the
 * highest-scoring set of matches, each with its combination type, its dice and its score, or null
 * when nothing scores. GetBonusScore then works on that whole set. Every test builds a new
 * processor with its own ScoringContext.
 */
using System.Linq;
using com.telrania.dice.legends.service.gameplay.impl;
using com.telrania.dice.legends.service.gameplay.impl.combinations;
using Xunit;

namespace Game.Tests
{
	public class ScoringTests
	{
		/// <summary>
		/// A new context for each test, so no scoring state carries from one test into the next.
		/// </summary>
		private static ScoringProcessor NewProcessor()
		{
			return new ScoringProcessor { ScoringContext = new ScoringContext() };
		}

		[Fact]
		public void BestSetOfARollTakesThreeOnesAndASingleFive()
		{
			// Of 1,1,1,5,2,3 the best set takes 1-1-1 for 1000 and the lone 5 for 50, 1050 in all;
			// the 2 and the 3 belong to no match.
			var best = NewProcessor().GetBestScoringMatchSet(new[] { 1, 1, 1, 5, 2, 3 }).ToList();

			Assert.Equal(2, best.Count);
			var ones = best.Single(m => m.Combination == typeof(MoreOfKind));
			Assert.Equal(new[] { 1, 1, 1 }, ones.Dice);
			Assert.Equal(1000, ones.Score);
			var five = best.Single(m => m.Combination == typeof(ScoringDice));
			Assert.Equal(new[] { 5 }, five.Dice);
			Assert.Equal(50, five.Score);
		}

		[Fact]
		public void RollWithNothingScoringIsAFarkle()
		{
			var processor = NewProcessor();

			Assert.False(processor.AnyScoringCombination(new[] { 2, 3, 4, 6, 6, 3 }));
			// A farkle gives null, not an empty set, so a caller must check for null before it
			// enumerates the result.
			Assert.Null(processor.GetBestScoringMatchSet(new[] { 2, 3, 4, 6, 6, 3 }));
		}

		/// <summary>
		/// Each row is a roll that a single combination takes whole, with its expected score; only
		/// the straight row expects a bonus (1000 on top of its 1000 score), and every other row
		/// expects 0.
		/// </summary>
		[Theory]
		[InlineData(new[] { 1 }, typeof(ScoringDice), 100, 0)]
		[InlineData(new[] { 5 }, typeof(ScoringDice), 50, 0)]
		[InlineData(new[] { 1, 1, 1 }, typeof(MoreOfKind), 1000, 0)]
		[InlineData(new[] { 3, 3, 3 }, typeof(MoreOfKind), 300, 0)]
		[InlineData(new[] { 4, 4, 4, 4 }, typeof(MoreOfKind), 800, 0)]
		[InlineData(new[] { 6, 6, 6, 6, 6 }, typeof(MoreOfKind), 1800, 0)]
		[InlineData(new[] { 2, 2, 2, 2, 2, 2 }, typeof(MoreOfKind), 800, 0)]
		[InlineData(new[] { 2, 2, 3, 3, 4, 4 }, typeof(ThreePair), 750, 0)]
		[InlineData(new[] { 3, 1, 4, 6, 5, 2 }, typeof(Straight), 1000, 1000)]
		public void EachCombinationScoresAllItsDiceAndOnlyTheStraightHasABonus(int[] dice, System.Type combination, int score, int bonus)
		{
			var processor = NewProcessor();
			var best = processor.GetBestScoringMatchSet(dice).ToList();

			var match = Assert.Single(best);
			Assert.Equal(combination, match.Combination);
			// Both sides are sorted because a match need not keep the roll's order; the straight
			// is rolled as 3,1,4,6,5,2.
			Assert.Equal(dice.OrderBy(d => d), match.Dice.OrderBy(d => d));
			Assert.Equal(score, match.Score);
			Assert.Equal(bonus, processor.GetBonusScore(best));
		}

		[Fact]
		public void FourOfAKindAndAPairAreNotThreePairsAndLeaveThePairUnscored()
		{
			// Four 1s and a pair of 2s make six dice but not three pairs: the best set is one
			// MoreOfKind of the four 1s for 2000, and the 2s stay unscored.
			var best = NewProcessor().GetBestScoringMatchSet(new[] { 1, 1, 1, 1, 2, 2 }).ToList();

			var ones = Assert.Single(best);
			Assert.Equal(typeof(MoreOfKind), ones.Combination);
			Assert.Equal(2000, ones.Score);
		}
	}
}
