/*
 * Base for analytics triggers kept as Unity assets: Handle raises Fire with the trigger itself and
 * the event value, and ToString reports the trigger type.
 */
using System;
using com.telrania.dice.legends.view.analytics.api;
using UnityEngine;

namespace com.telrania.dice.legends.view.analytics
{
    public abstract class AnalyticsTrigger<T> : ScriptableObject, IAnalyticsTrigger
        where T : IAnalyticsEventValue
    {
        public abstract AnalyticsTriggerType TriggerType { get; }

        public event Action<IAnalyticsTrigger, IAnalyticsEventValue> Fire;

        /// <summary>
        /// Virtual so subclasses can filter first; with no subscribers the value is dropped.
        /// </summary>
        public virtual void Handle(IAnalyticsEventValue eventValue)
        {
            if (Fire != null)
            {
                Fire(this, eventValue);
            }
        }

        public override string ToString()
        {
            return TriggerType.ToString();
        }
    }
}
