/*
 * Defines the head-to-head match as a state machine that starts in Matchmaking, loads the
 * opponent's dice, and passes through Entrance into the Gameplay states. It is built once its
 * dependencies are injected. Turn control moves between Synchronization, Observe, Turn and Farkle,
 * driven by SwitchPlayer guards that read the current player at the moment a trigger fires.
 * Restore, RollDice and the start-of-game switch take their destination from injected trigger
 * objects. Any trigger the current state does not accept goes to a recovery handler, which
 * restores the server state and retries.
 */
using com.telrania.dice.legends.Assets.Scripts.model.game.h2h;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.common;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.gameplay.common;

namespace com.telrania.dice.legends.model.game.h2h.impl
{
    public class HeadToHeadState : GameplayState
    {
        public HeadToHeadState() : base(State.Matchmaking)
        {
            // Queues the opponent's dice asset for loading, so the match passes through
            // LoadingCustomizableAssets before Entrance.
            LoadingAssets.Add(new CustomizableAsset(PlayerType.Opponent, ItemType.DICE)); ;
        }

        [Inject]
        public RollDiceTrigger RollDiceTrigger { get; set; }

        [Inject]
        public HeadToHeadStartGameTrigger StartGameTrigger { get; set; }

        [Inject]
        public HeadToHeadRestoreStateTrigger RestoreStateTrigger { get; set; }

        [Inject]
        public IGameplayModel GameplayModel { get; set; }

        /// <summary>
        /// Runs after injection because the PermitDynamic calls bind the injected triggers' methods
        /// at configuration time.
        /// </summary>
        [PostConstruct]
        public void Configure()
        {
            Configure(State.Matchmaking)
                .PermitDynamic(Trigger.Restore, RestoreStateTrigger.GetDestinationState)
                .Permit(Trigger.FinishGame, State.Finish)
                .Permit(Trigger.GameReady, State.LoadingCustomizableAssets);

            // As substates of Matchmaking, Entrance and LoadingCustomizableAssets also take
            // Matchmaking's Restore and FinishGame transitions.
            Configure(State.Entrance)                
                .SubstateOf(State.Matchmaking)
                .PermitDynamic(Trigger.SwitchPlayer, StartGameTrigger.GetDestinationState);

            Configure(State.LoadingCustomizableAssets).SubstateOf(State.Matchmaking)
                .Permit(Trigger.LoadingComplete, State.Entrance);

            Configure(State.Gameplay)
                .Ignore(Trigger.CollectDice)
                .PermitDynamic(Trigger.Restore, RestoreStateTrigger.GetDestinationState)
                .Permit(Trigger.Synchronize, State.Synchronization)
                .Permit(Trigger.FinishGame, State.Finish);

            // PermitReentry lets a repeated Synchronize re-run this state's entry and exit actions
            // instead of being unhandled.
            Configure(State.Synchronization).SubstateOf(State.Gameplay)
                .PermitReentry(Trigger.Synchronize)
                .PermitDynamic(Trigger.RollDice, RollDiceTrigger.GetDestinationState)
                .PermitIf(Trigger.SwitchPlayer, State.Observe, () => !IsMyTurn());

            Configure(State.Observe).SubstateOf(State.Gameplay)
                .PermitIf(Trigger.SwitchPlayer, State.Turn, IsMyTurn);

            Configure(State.Turn).SubstateOf(State.Gameplay)                
                .PermitIf(Trigger.ExitTime, State.Synchronization, () => StateTime >= GameplayModel.TurnTimeLimit/1000.0)
                .PermitIf(Trigger.SwitchPlayer, State.Observe, () => !IsMyTurn())
                .Permit(Trigger.Farkle, State.Farkle);

            Configure(State.Farkle).SubstateOf(State.Gameplay)
                .PermitIf(Trigger.SwitchPlayer, State.Observe, () => !IsMyTurn());

            // These triggers can still arrive after the game ends; ignoring them here keeps them
            // out of the recovery handler.
            Configure(State.Finish)
                .Ignore(Trigger.FinishGame)
                .Ignore(Trigger.Restore)
                .Ignore(Trigger.CollectDice)
                .Ignore(Trigger.RollDice);

            StateMachine.OnUnhandledTrigger(ProcessUnhandledTrigger);
        }

        private bool IsMyTurn()
        {
            // Read live from the model on every guard evaluation rather than cached.
            return GameplayModel.CurrentPlayer.IsItMe;
        }

        /// <summary>
        /// Recovery for events that arrive out of order: restore to the state the server reports,
        /// then replay the same trigger there if that state takes it.
        /// </summary>
        private void ProcessUnhandledTrigger(State state, Trigger trigger)
        {
            DlLogger.Log(DlLogger.LogLevel.Warning, DlLogger.LogCategory.Gameplay,
                string.Format("Unhandled trigger {0} in state {1}.", trigger, state));
            // If the failing state offers no Restore transition, nothing is fired and only the
            // error is logged.
            if (CanFire(Trigger.Restore))
            {
                Fire(Trigger.Restore);
                // The replay is attempted only once; if the restored state still rejects the
                // trigger, it is dropped.
                if (CanFire(trigger))
                    Fire(trigger);
            }
            else
            {
                DlLogger.Log(DlLogger.LogLevel.Error, DlLogger.LogCategory.Gameplay,
                    string.Format("Fail restore game state. {0}.", state));
            }
        }
    }
}
