/*
 * Base class for challenge conditions that count progress toward a goal one step at a time.
 * Subclasses call IncrementProgress, which notifies subscribers through ProgressIncreased and, on
 * reaching the goal, GoalAchieved.
 */
using System;
using com.telrania.dice.legends.util;
using UnityEngine;

namespace com.telrania.dice.legends.model.challenge.condition
{
    public abstract class ChallengeConditionHandler : IChallengeCondition
    {
        public event Action GoalAchieved;

        public event Action ProgressIncreased;

        public int Progress { get; private set; }

        public int Goal { get; private set; }

        protected ChallengeConditionHandler(int progress, int goal)
        {
            // Clamped into 0..goal, so (7, 5) starts at 5 and (-2, 5) starts at 0.
            Progress = Mathf.Clamp(progress, 0, goal);
            Goal = goal;
        }

        protected void IncrementProgress()
        {
            if (Progress >= Goal)
            {
                DlLogger.LogWarning("Attempt to increment progress of challenge condition which goal is already achieved");
                return;
            }

            ++Progress;
            InvokeAction(ProgressIncreased);

            if (Progress < Goal)
            {
                return;
            }

            InvokeAction(GoalAchieved);
            
            // Clearing both events after the goal is reached releases all subscribers, and later
            // calls only log the warning.
            GoalAchieved = null;
            ProgressIncreased = null;
        }

        /// <summary>
        /// A handler exception is logged rather than rethrown. It does stop the remaining handlers
        /// of that multicast delegate for this call.
        /// </summary>
        private static void InvokeAction(Action action)
        {
            if (action == null)
                return;

            try
            {
                action();
            }
            catch (Exception e)
            {
                DlLogger.LogError(e);
            }
        }
    }
}
