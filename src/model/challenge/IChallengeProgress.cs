using System;
using System.Collections.Generic;
using com.telrania.dice.legends.model.challenge.condition;

namespace com.telrania.dice.legends.model.challenge
{
    /// <summary>
    /// Progress of one item challenge: complete once every condition has reached its goal.
    /// </summary>
    public interface IChallengeProgress
    {
        event Action<IChallengeProgress> ChallengeCompleted;

        bool IsComplete { get; }

        IEnumerable<IChallengeCondition> Conditions { get; }

        void AddCondition(IChallengeCondition condition);
    }
}
