/*
 * Trigger base that forwards to Fire only when AreConditionsMatch accepts the value.
 */
using com.telrania.dice.legends.view.analytics.analyticsevent;

namespace com.telrania.dice.legends.view.analytics
{
    public abstract class TriggerWithConditions<T> : AnalyticsTrigger<T> where T : api.IAnalyticsEventValue
    {
        public override void Handle(api.IAnalyticsEventValue eventValue)
        {
            // A value of another type makes this cast throw, and so does null when T is a struct.
            if (AreConditionsMatch((T) eventValue))
            {
                base.Handle(eventValue);
            }
        }

        protected abstract bool AreConditionsMatch(T eventValue);
    }
}
