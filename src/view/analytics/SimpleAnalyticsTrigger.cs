/*
 * Trigger with no conditions whose type is picked in the inspector; every Handle call fires it.
 */
using com.telrania.dice.legends.view.analytics.analyticsevent;
using UnityEngine;

namespace com.telrania.dice.legends.view.analytics
{
    public class SimpleAnalyticsTrigger : AnalyticsTrigger<AnalyticsEventValue>
    {
        [SerializeField] private AnalyticsTriggerType _trigger;

        public override AnalyticsTriggerType TriggerType
        {
            get { return _trigger; }
        }
    }
}
