/*
 * Groups a challenge's conditions and reports completion once each condition's progress has
 * reached its goal. AddCondition recomputes IsComplete over all conditions and subscribes only to
 * those still short of their goal. Each GoalAchieved then rechecks the whole list and raises
 * ChallengeCompleted when none is short.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.challenge.condition;

namespace com.telrania.dice.legends.model.challenge
{
    public class ChallengeProgress : IChallengeProgress
    {
        private readonly List<IChallengeCondition> _conditions = new List<IChallengeCondition>();

        public event Action<IChallengeProgress> ChallengeCompleted;

        public bool IsComplete
        {
            get;
            private set;
        }

        public IEnumerable<IChallengeCondition> Conditions
        {
            get
            {
                return _conditions;
            }
        }

        public void AddCondition(IChallengeCondition condition)
        {
            _conditions.Add(condition);
            // With conditions at 3/3 and 1/2 this gives false; with no conditions, All yields
            // true.
            IsComplete = _conditions.All(c => c.Progress == c.Goal);
            if (condition.Progress < condition.Goal)
            {
                condition.GoalAchieved += OnGoalAchieved;
            }
        }

        private void OnGoalAchieved()
        {
            if (_conditions.Any(c => c.Progress < c.Goal))
            {
                return;
            }

            IsComplete = true;
            if (ChallengeCompleted != null)
            {
                ChallengeCompleted(this);
            }
        }
    }
}
