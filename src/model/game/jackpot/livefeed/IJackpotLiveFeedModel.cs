/*
 * Adds to a scrollable list of live feed items a load call keyed by a long game template id and a
 * long request timestamp.
 */
using com.telrania.dice.legends.view.common.collection.api;

namespace com.telrania.dice.legends.model.game.jackpot.livefeed
{
    public interface IJackpotLiveFeedModel : IScrollableListModel<LiveFeedItemDto>
    {
        long DataRequestTimeStamp { get; }

        void LoadData(long gameTemplateId);
    }
}
