/*
 * Singleton component that forwards game analytics triggers to AppsFlyer. Awake initializes the
 * SDK, then has the sibling configuration register its trigger assets, which are grouped here by
 * trigger type. HandleTrigger passes an event value to every trigger of that type. A trigger that
 * fires calls TrackEvent, subscribed in OnEnable, which maps the trigger type and attributes to an
 * AppsFlyer event name and string parameters and sends them.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.analytics.api;
using UnityEngine;

namespace com.telrania.dice.legends.view.analytics.appsflyer
{
    [RequireComponent(typeof(AppsFlyerConfiguration))]
    public class AppsFlyerTracker : MonoBehaviour, IAnalyticsTracker
    {
        [SerializeField]
        private string _appsFlyerKey;

        [SerializeField]
        private string _androidPackageName;

        /// <summary>
        /// A type may hold several trigger assets, and each one judges the value on its own.
        /// </summary>
        private readonly IDictionary<AnalyticsTriggerType, IList<IAnalyticsTrigger>> _triggers =
            new Dictionary<AnalyticsTriggerType, IList<IAnalyticsTrigger>>();

        private AppsFlyerConfiguration _configuration;

        public static AppsFlyerTracker Instance { get; private set; }

        #region MonoBehaviour

        public void Awake()
        {
            // Only the first instance lives on across scene loads; any later copy destroys its own
            // GameObject.
            if (Instance == null)
            {
                DontDestroyOnLoad(gameObject);

                DlLogger.LogInfo("[AppsFlyer] Instantiated.");

                AppsFlyer.init(_appsFlyerKey);
                AppsFlyer.setAppID(_androidPackageName);
                AppsFlyer.setCollectAndroidID(true);
                AppsFlyer.setCurrencyCode("USD");
                // The callbacks are named by string on this GameObject, so they must keep matching
                // DidReceiveConversionData and DidReceiveConversionDataWithError.
                AppsFlyer.loadConversionData(gameObject.name, "DidReceiveConversionData", "DidReceiveConversionDataWithError");

                Instance = this;

                _configuration = GetComponent<AppsFlyerConfiguration>();
                // Runs after Instance is set. The registered triggers are subscribed to TrackEvent
                // in OnEnable, which follows Awake.
                _configuration.Configure(this);
            }
            else
            {
                Destroy(gameObject);
                DlLogger.LogError("Multiple singleton definitions. New instance destroyed");
            }
        }

        public void DidReceiveConversionData(string conversionData)
        {
            DlLogger.LogInfo("[AppsFlyer] Got conversion data = " + conversionData);
        }

        public void DidReceiveConversionDataWithError(string conversionData)
        {
            DlLogger.LogError("[AppsFlyer] Receive conversion data error. " + conversionData);
        }

        public void OnEnable()
        {
            // Only triggers registered by now are subscribed; RegisterTrigger does not subscribe,
            // so a later registration waits for the next enable.
            var triggers = _triggers.SelectMany(t => t.Value);
            foreach (var trigger in triggers)
            {
                trigger.Fire += TrackEvent;
            }
        }

        public void OnDisable()
        {
            // Mirrors OnEnable, so disabling and enabling again does not add TrackEvent twice.
            var triggers = _triggers.SelectMany(t => t.Value);
            foreach (var trigger in triggers)
            {
                trigger.Fire -= TrackEvent;
            }
        }

        #endregion

        #region IAnalyticsTracker

        public void HandleTrigger(AnalyticsTriggerType triggerType, IAnalyticsEventValue eventValue)
        {
            IList<IAnalyticsTrigger> triggers;
            if (_triggers.TryGetValue(triggerType, out triggers))
            {
                DlLogger.LogInfo(string.Format("[AppsFlyer] Handle trigger: {0}", triggerType));

                foreach (var trigger in triggers)
                {
                    // Conditional triggers may ignore the value, so a handled type need not
                    // produce a tracked event.
                    trigger.Handle(eventValue);
                }
            }
            else
            {
                DlLogger.LogInfo(string.Format("[AppsFlyer] Unhandled trigger: {0}", triggerType));
            }
        }

        public void HandleTrigger(AnalyticsTriggerType triggerType)
        {
            // A null value suits only unconditional triggers, and TrackEvent then sends no
            // parameters; a struct-typed conditional trigger such as LevelUpTrigger throws on the
            // null cast.
            HandleTrigger(triggerType, null);
        }

        #endregion

        /// <summary>
        /// Duplicates are not filtered, so the same asset registered twice is handled and
        /// subscribed more than once.
        /// </summary>
        public void RegisterTrigger(IAnalyticsTrigger trigger)
        {
            DlLogger.LogInfo(string.Format("[AppsFlyer] Register trigger: {0}", trigger.TriggerType));

            IList<IAnalyticsTrigger> triggers;
            if (_triggers.TryGetValue(trigger.TriggerType, out triggers))
            {
                triggers.Add(trigger);
            }
            else
            {
                _triggers.Add(trigger.TriggerType, new List<IAnalyticsTrigger> {trigger});
            }
        }

        public void TrackEvent(IAnalyticsTrigger trigger, IAnalyticsEventValue eventValue)
        {
            string appsFlyerEvent;
            if (_configuration.TriggerName.TryGetValue(trigger.TriggerType, out appsFlyerEvent))
            {
                DlLogger.LogInfo(string.Format("[AppsFlyer] Track event. Trigger: {0}", trigger));

                var eventParameters = new Dictionary<string, string>();
                if (eventValue != null)
                {
                    // A level-up value with CurrentLevel 5 and PreviousLevel 4 sends
                    // af_level_achieved with af_level "5"; PreviousLevel has no mapping and is
                    // skipped.
                    foreach (var value in eventValue.Values)
                    {
                        string parameter;
                        if (_configuration.TrackAttributes.TryGetValue(value.Key, out parameter))
                        {
                            // Add throws on a repeated key, so no two attributes may map to the
                            // same parameter name.
                            eventParameters.Add(parameter, value.Value);
                        }
                    }
                }

                AppsFlyer.trackRichEvent(appsFlyerEvent, eventParameters);
            }
            else
            {
                DlLogger.LogInfo(string.Format("[AppsFlyer] Unsupported trigger: {0}", trigger));
            }
        }
    }
}
