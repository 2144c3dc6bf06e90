using com.telrania.dice.legends.model.game.api;
using com.telrania.dice.legends.model.game.common;

namespace com.telrania.dice.legends.model.game.tournament
{
  public class TournamentState : GameplayState
  {
    public TournamentState() : base(State.Matchmaking)
    {
      Configure(State.Entrance)
        .Permit(Trigger.GameReady, State.Turn);
      Configure(State.Turn)
        .PermitReentry(Trigger.CollectDice)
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
    }
  }
}
