/*
 * Level-up trigger that fires only when an event crosses the configured level, meaning the
 * previous level is below it and the current level is at or above it.
 */
using com.telrania.dice.legends.view.analytics.analyticsevent;
using com.telrania.dice.legends.view.analytics.api;
using UnityEngine;

namespace com.telrania.dice.legends.view.analytics
{
    public class LevelUpTrigger : TriggerWithConditions<AnalyticsEventValue>
    {
        [SerializeField]
        private int _level;

        private ITriggerCondition _previousLevelCondition;

        private ITriggerCondition _currentLevelCondition;

        public int Level
        {
            get { return _level; }
            set { _level = value; }
        }

        public override AnalyticsTriggerType TriggerType
        {
            get { return AnalyticsTriggerType.LevelUp; }
        }

        /// <summary>
        /// Conditions are built from _level here, so a later Level change takes effect only on the
        /// next OnEnable.
        /// </summary>
        public void OnEnable()
        {
            _previousLevelCondition = new TriggerCondition<int>(TriggerCondition.CompareOperatorType.Less, _level);
            // With _level 5, the current level must exceed 4 and the previous must be below 5: 4→5
            // and 3→7 match, but 5→6 does not.
            _currentLevelCondition = new TriggerCondition<int>(TriggerCondition.CompareOperatorType.More, _level - 1);
        }

        protected override bool AreConditionsMatch(AnalyticsEventValue eventValue)
        {
            return _currentLevelCondition.Match(eventValue.GetValue<int>(AnalyticsEventAttributeType.CurrentLevel)) &&
                   _previousLevelCondition.Match(eventValue.GetValue<int>(AnalyticsEventAttributeType.PreviousLevel));
        }
    }
}
