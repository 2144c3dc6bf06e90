/*
 * Scoring over die values. It can test whether any scoring combination exists, list every match,
 * and pick the best-scoring set of matches, either working from the dice alone or choosing among
 * matches supplied by the caller. It can also compute a bonus score from a set of matches and
 * format one match's score.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.gameplay.api
{
    public interface IScoringProcessor
    {
        bool AnyScoringCombination(IEnumerable<int> dices);
        int GetBonusScore(IEnumerable<ICombinationMatch> combinationMatches);
        IEnumerable<ICombinationMatch> GetScoringCombinations(IEnumerable<int> dices);
        IEnumerable<ICombinationMatch> GetBestScoringMatchSet(IEnumerable<int> dices);
        IEnumerable<ICombinationMatch> GetBestScoringMatchSet(IEnumerable<int> dices, IEnumerable<ICombinationMatch> combinationMatches);
        string FormatCombinationScore(ICombinationMatch combination);
    }
}
