using System.Linq;
using com.telrania.dice.legends.service.gameplay.impl;
using com.telrania.dice.legends.service.gameplay.impl.combinations;
using Xunit;

namespace Game.Tests
{
	public class ScoringTests
	{
		private static ScoringProcessor NewProcessor()
		{
			return new ScoringProcessor { ScoringContext = new ScoringContext() };
		}

		[Fact]
		public void BestSetOfARollTakesThreeOnesAndASingleFive()
		{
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
			Assert.Null(processor.GetBestScoringMatchSet(new[] { 2, 3, 4, 6, 6, 3 }));
		}
	}
}
