/*
 * A combination rule with a dice count and a match test over a mutable list of values.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.gameplay.api
{
    public interface IScoringCombination
    {
        int DiceCount { get; }
        bool Match(List<int> dices);
    }
}
