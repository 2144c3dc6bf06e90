/*
 * Defines the jackpot game as a state machine that starts in Entrance. It goes to Turn, through
 * asset loading when any assets are queued. From Turn it moves to Synchronization, then back to
 * Turn or to Finish through the injected roll, collect and restore triggers. Farkle ends on
 * ExitTime once its guard allows it. Unhandled triggers fall back to a Restore, driven by the
 * server's reported status.
 */
using System.Linq;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;
using strange.extensions.signal.impl;

namespace com.telrania.dice.legends.model.game.jackpot
{
    public class JackpotState : GameplayState
    {
        public JackpotState() : base(State.Entrance)
        {
        }

        [Inject]
        public JackpotFarkleExitTimeTrigger FarkleExitTrigger { get; set; }

        [Inject]
        public JackpotCollectDiceTrigger CollectDiceTrigger { get; set; }

        [Inject]
        public JackpotRestoreStateTrigger RestoreStateTrigger { get; set; }

        [Inject]
        public RollDiceTrigger RollDiceTrigger { get; set; }

        [PostConstruct]
        public void Configure()
        {
            Configure(State.Entrance)
                .Ignore(Trigger.LoadingComplete)
                .PermitDynamic(Trigger.GameReady, () => LoadingAssets.Any() ? State.LoadingCustomizableAssets : State.Turn);

            Configure(State.LoadingCustomizableAssets)
                .Permit(Trigger.LoadingComplete, State.Turn);

            Configure(State.Gameplay)
                .PermitDynamic(Trigger.Restore, RestoreStateTrigger.GetDestinationState);

            Configure(State.Farkle).SubstateOf(State.Gameplay)
                .PermitDynamicIf(Trigger.ExitTime, FarkleExitTrigger.GetDestinationState, () => FarkleExitTrigger.Guard(StateTime));

            Configure(State.Turn).SubstateOf(State.Gameplay)
                .Permit(Trigger.Synchronize, State.Synchronization);

            // Synchronization is not a substate of Gameplay, so it declares its own Restore
            // transition.
            Configure(State.Synchronization)
                .PermitDynamic(Trigger.Restore, RestoreStateTrigger.GetDestinationState)
                .PermitDynamic(Trigger.CollectDice, CollectDiceTrigger.GetDestinationState)
                .PermitDynamic(Trigger.RollDice, RollDiceTrigger.GetDestinationState);

            StateMachine.OnUnhandledTrigger(ProcessUnhandledTrigger);
        }

        private void ProcessUnhandledTrigger(State state, Trigger trigger)
        {
            DlLogger.Log(DlLogger.LogLevel.Warning, DlLogger.LogCategory.Gameplay,
                string.Format("Unhandled trigger {0} in state {1}.", trigger, state));
            if (CanFire(Trigger.Restore))
            {
                // Unlike head-to-head, the trigger that failed is not replayed after the restore,
                // and nothing is logged when Restore is unavailable.
                Fire(Trigger.Restore);
            }
        }
    }
}
