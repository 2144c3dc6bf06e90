/*
 * Analytics vocabulary and contracts in two namespaces: the enums sit in view.analytics and the
 * interfaces in view.analytics.api, so code using both needs both. Event values map attribute
 * types to strings. Triggers expose their type, handle a value and have a Fire event carrying a
 * trigger and a value. The tracker handles a trigger type with or without a value, and a condition
 * matches a single object.
 */
using System;
using com.telrania.dice.legends.model.user.api;

namespace com.telrania.dice.legends.view.analytics {

    /// <summary>
    /// Five attribute kinds; every event value stores its attributes as strings regardless of kind.
    /// </summary>
    public enum AnalyticsEventAttributeType {
        CurrentLevel,
        PreviousLevel,
        ItemCost,
        Quantity,
        Currency
    }
    
    public enum AnalyticsTriggerType {
		LevelUp,
        Purchase,
        Login,
        FacebookLogin,
        GuestLogin
    }
}

namespace com.telrania.dice.legends.view.analytics.api {

    public interface IAnalyticsEventValue {
        System.Collections.Generic.IDictionary<AnalyticsEventAttributeType, string> Values { get; }
    }

    public interface IAnalyticsTrigger {
        event Action<IAnalyticsTrigger, IAnalyticsEventValue> Fire;
        AnalyticsTriggerType TriggerType { get; }
        void Handle(IAnalyticsEventValue eventValue);
    }

    public interface IAnalyticsTracker {
        void HandleTrigger(AnalyticsTriggerType triggerType, IAnalyticsEventValue eventValue);
        /// <summary>
        /// Same as the overload above but with no event value.
        /// </summary>
        void HandleTrigger(AnalyticsTriggerType triggerType);
    }

    public interface ITriggerCondition {
        bool Match(object comparableValue);
    }
}
