/*
 * Names gameplay sound effects: dice shakes by dice count, collecting, turn, farkle, bonus and
 * click.
 */
namespace com.telrania.dice.legends.view.gameplay.common.components.sfx
{
    public enum GameplaySound
    {
        ShakeOneDice,
        ShakeThreeDice,
        ShakeSixDice,

        CollectDice,

        PlayerTurn,

        Farkle,
        BonusRound,
        DiceClick

    }
}
