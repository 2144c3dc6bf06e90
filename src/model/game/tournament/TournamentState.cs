using System.Linq;
using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.common;

namespace com.telrania.dice.legends.model.game.tournament
{
  public class TournamentState : GameplayState
  {
    public TournamentState() : base(State.Entrance)
    {
      Configure(State.Entrance)
        .Ignore(Trigger.LoadingComplete)
        .PermitDynamic(Trigger.GameReady, () => LoadingAssets.Any() ? State.LoadingCustomizableAssets : State.Turn);
      // A game that starts before the player's dice are loaded waits in the entrance until the
      // frame after they are (every view has taken them by then).
      Configure(State.LoadingCustomizableAssets).SubstateOf(State.Entrance)
        .PermitIf(Trigger.ExitTime, State.Turn, () => !LoadingAssets.Any());
      // Every player plays his own turns: a roll or a bank stays in the turn while the server
      // answers, and only a roll that scores nothing leaves it for Farkle.
      Configure(State.Turn)
        .PermitReentry(Trigger.CollectDice)
        .Ignore(Trigger.Synchronize)
        .Ignore(Trigger.Restore)
        .PermitIf(Trigger.RollDice, State.Farkle, () => RollDiceTrigger.GetDestinationState() == State.Farkle)
        .IgnoreIf(Trigger.RollDice, () => RollDiceTrigger.GetDestinationState() != State.Farkle)
        .Permit(Trigger.Farkle, State.Farkle)
        .Permit(Trigger.OutOfTurns, State.Observe)
        .Permit(Trigger.FinishGame, State.Finish);
      // Leaving a farkle back to a turn is allowed only after the state has lasted at least 2.5.
      Configure(State.Farkle)
        .PermitIf(Trigger.ExitTime, State.Turn, () => StateTime >= 2.5f)
        .Permit(Trigger.OutOfTurns, State.Observe)
        .Permit(Trigger.FinishGame, State.Finish);
      // Observers stay in Observe on other players' farkles and switches and leave only when the
      // game finishes.
      Configure(State.Observe)
        .PermitReentry(Trigger.Farkle)
        .PermitReentry(Trigger.SwitchPlayer)
        .Permit(Trigger.FinishGame, State.Finish);
      Configure(State.Finish)
        .PermitReentry(Trigger.Farkle);
      // Late triggers, such as LoadingComplete for dice loaded after the entrance, are logged and
      // dropped.
      StateMachine.OnUnhandledTrigger((state, trigger) => util.DlLogger.Log(util.DlLogger.LogLevel.Warning,
        util.DlLogger.LogCategory.Gameplay, string.Format("Unhandled trigger {0} in state {1}.", trigger, state)));
    }

    [Inject]
    public RollDiceTrigger RollDiceTrigger { get; set; }
  }
}
