using com.telrania.dice.legends.view.common.collection;

namespace com.telrania.dice.legends.view.gameplay.jackpot.topplayers
{
    /// <summary>
    /// Scrolling list of every jackpot winner of the selected game, in the top-100 popup.
    /// </summary>
    public class JackpotTopPlayersScrollableListView : ScrollableListView
    {
        /// <summary>
        /// Left empty: the winners list does not mark the current user's own row.
        /// </summary>
        public override void SetMe(long userId, int place)
        {
        }
    }
}
