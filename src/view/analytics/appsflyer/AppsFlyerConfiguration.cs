/*
 * AppsFlyer settings for the tracker on the same object: the trigger assets set in the inspector,
 * a map from trigger types to AppsFlyer event names, and a map from event attributes to parameter
 * names. Configure registers every trigger asset with the given tracker.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.view.analytics.api;
using UnityEngine;

namespace com.telrania.dice.legends.view.analytics.appsflyer
{
    public class AppsFlyerConfiguration : MonoBehaviour
    {
        /// <summary>
        /// Kept as ScriptableObject so Unity serializes them; Configure casts each one to
        /// IAnalyticsTrigger, and any other asset makes the cast throw.
        /// </summary>
        [SerializeField]
        private List<ScriptableObject> _triggers = new List<ScriptableObject>();

        public AppsFlyerConfiguration()
        {
            // Trigger types missing from this map are logged by the tracker as unsupported and
            // never sent.
            TriggerName = new Dictionary<AnalyticsTriggerType, string>
            {
                {AnalyticsTriggerType.LevelUp, "af_level_achieved"},
                {AnalyticsTriggerType.Purchase, "af_purchase"},
                {AnalyticsTriggerType.Login, "af_login"},
                {AnalyticsTriggerType.FacebookLogin, "facebook_login"},
                {AnalyticsTriggerType.GuestLogin, "guest_login"}
            };

            // Only these attributes reach AppsFlyer; any other attribute in an event value is
            // dropped.
            TrackAttributes = new Dictionary<AnalyticsEventAttributeType, string>
            {
                {AnalyticsEventAttributeType.CurrentLevel, "af_level"},
                {AnalyticsEventAttributeType.ItemCost, "af_revenue"},
                {AnalyticsEventAttributeType.Quantity, "af_quantity"},
                {AnalyticsEventAttributeType.Currency, "af_currency"},
            };
        }

        public List<ScriptableObject> Triggers
        {
            get { return _triggers; }
        }

        public IDictionary<AnalyticsTriggerType, string> TriggerName { get; private set; }

        public IDictionary<AnalyticsEventAttributeType, string> TrackAttributes { get; private set; }

        public void Configure(AppsFlyerTracker appsFlyerTracker)
        {
            var triggers = _triggers.Cast<IAnalyticsTrigger>();
            foreach (var trigger in triggers)
            {
                appsFlyerTracker.RegisterTrigger(trigger);
            }
        }
    }
}
