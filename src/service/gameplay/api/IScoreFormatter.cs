/*
 * Renders a sequence of die values as a score string.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.service.gameplay.api
{
    public interface IScoreFormatter
    {
        string FormatScore(IEnumerable<int> combination);
    }
}
