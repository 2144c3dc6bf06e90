/*
 * Adapts the generic scrollable-list mediator to the leaderboard. The two overrides give the base
 * class the injected leaderboard view as its list view and the injected leaderboard model as its
 * list model.
 */
using com.telrania.dice.legends.model.leaderboard;
using com.telrania.dice.legends.view.common.collection;

namespace com.telrania.dice.legends.view.leaderboard
{
    public class LeaderboardScrollableListMediator : ScrollableListMediator<LeaderboardItemDto>
    {
        [Inject] public LeaderboardScrollableListView View { get; set; }
        [Inject] public ILeaderboardModel Model { get; set; }

        public override ScrollableListView ListView {
            get { return View; }
        }

        public override com.telrania.dice.legends.view.common.collection.api.IScrollableListModel<LeaderboardItemDto> ListModel {
            get { return Model; }
        }
    }
}
