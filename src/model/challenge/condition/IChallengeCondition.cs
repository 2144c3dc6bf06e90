using System;

namespace com.telrania.dice.legends.model.challenge.condition
{
    /// <summary>
    /// One counted condition of a challenge, raising events as its progress grows and when it
    /// reaches the goal.
    /// </summary>
    public interface IChallengeCondition
    {
        event Action GoalAchieved;

        event Action ProgressIncreased;

        int Progress { get; }

        int Goal { get; }
    }
}
