/*
 * Twelve trigger names, each taking the integer of its position, from 0 through 11.
 */
namespace com.telrania.dice.legends.model.game.api
{
    public enum Trigger
    {
        SwitchPlayer,
        RollDice,
        GameReady,
        CollectDice,
        Farkle,
        OutOfTurns,
        FinishGame,
        ExitTime,
        Synchronize,
        Restore,
        LoadingComplete,
        RevertTransition
    }
}
