/*
 * Maps a sequence of die values to an integer score.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.gameplay.api
{
    public interface IScoreEvaluator
    {
        int Evaluate(IEnumerable<int> combination);
    }
}
