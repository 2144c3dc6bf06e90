/*
 * Root view of the head-to-head screen. Awake builds and starts its H2HContext, Start completes
 * the H2H time-tracker entry and starts WatchDog, and OnDestroy stops WatchDog. Because Unity
 * calls Awake before Start, the context is running by the time Start runs.
 */
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.impl;

namespace com.telrania.dice.legends.view.gameplay.headtohead
{
    public class H2HScreenView : GameplayContextView
    {
        public void Awake()
        {
            context = new H2HContext(this, true);
            context.Start();
        }

        protected override void Start()
        {
            base.Start();

            TimeTracker.CompleteTimer(model.dto.GameType.H2H.ToString(), true);
            WatchDog.Start();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            WatchDog.Stop();
        }
    }
}
