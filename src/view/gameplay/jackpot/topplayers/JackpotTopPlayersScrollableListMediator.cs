/*
 * Connects the generic ScrollableListMediator to the top-players scrolling list and the
 * hall-of-fame model. This type only hands its injected view and model to the base class through
 * the ListView and ListModel overrides.
 */
using com.telrania.dice.legends.model.game.jackpot.halloffame;
using com.telrania.dice.legends.view.common.collection;
using com.telrania.dice.legends.view.common.collection.api;

namespace com.telrania.dice.legends.view.gameplay.jackpot.topplayers
{
    /// <summary>
    /// Feeds the scrolling winners list from the hall-of-fame model, page by page.
    /// </summary>
    public class JackpotTopPlayersScrollableListMediator : ScrollableListMediator<JackpotHallOfFameDto>
    {
        [Inject]
        public JackpotTopPlayersScrollableListView View { get; set; }

        [Inject]
        public IScrollableListModel<JackpotHallOfFameDto> Model { get; set; }

        public override ScrollableListView ListView
        {
            // Returned as the base ScrollableListView, which JackpotTopPlayersScrollableListView
            // extends.
            get { return View; }
        }

        public override IScrollableListModel<JackpotHallOfFameDto> ListModel
        {
            get { return Model; }
        }
    }
}
