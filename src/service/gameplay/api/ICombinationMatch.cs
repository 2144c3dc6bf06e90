/*
 * One matched combination: its kind as a System.Type, the die values it used, its integer score
 * and a formatted score string.
 */
using System;
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.gameplay.api
{
    public interface ICombinationMatch
    {
        Type Combination { get; }
        IEnumerable<int> Dice { get; }
        int Score { get; }
        string FormattedScore { get; }
    }
}
