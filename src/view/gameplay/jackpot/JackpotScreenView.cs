/*
 * Root view of the jackpot screen. In Awake it creates and starts its JackpotContext, and it
 * exposes the dialog layer that context binds for injection. A watchdog runs between Start and
 * OnDestroy.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;
using com.telrania.dice.legends.view.inapps;
using strange.extensions.context.api;
using UnityEngine;

namespace com.telrania.dice.legends.view.gameplay.jackpot
{
    public class JackpotScreenView : GameplayContextView
    {
        [SerializeField]
        private DialogLayerView _dialogContainer;

        public DialogLayerView DialogContainer { get { return _dialogContainer; } }

        public void Awake()
        {
            context = new JackpotContext(this, true);
            context.Start();
        }

        protected override void Start()
        {
            base.Start();
            // The timer is looked up by the jackpot game type's name.
            TimeTracker.CompleteTimer(GameType.JACKPOT.ToString(), true);
            WatchDog.Start();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            WatchDog.Stop();
        }
    }
}
