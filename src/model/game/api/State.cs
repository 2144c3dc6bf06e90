/*
 * Nine state names; their underlying integers run from 0 to 8 in listed order.
 */
namespace com.telrania.dice.legends.model.game.api
{
    public enum State {
        Matchmaking,
        LoadingCustomizableAssets,
        Entrance,
        Gameplay,
        Observe,
        Turn,
        Farkle,
        Finish,
        Synchronization
    }
}
