/*
 * Extends the player list row contract with a call that refreshes its displayed time.
 */
using com.telrania.dice.legends.view.common.collection.api;

namespace com.telrania.dice.legends.view.gameplay.jackpot.collection
{
    public interface IJackpotPlayerItemView : IPlayerListItemView
    {
        void UpdateTime();
    }
}
