/*
 * A scrollable list of leaderboard items that can take a list of friend uid strings, switch a
 * friends-only mode on or off, and clear the friend list.
 */
using System.Collections.Generic;
using com.telrania.dice.legends.view.common.collection.api;

namespace com.telrania.dice.legends.model.leaderboard
{
    public interface ILeaderboardModel : IScrollableListModel<LeaderboardItemDto>
    {
        void SetFriends(IList<string> uids);
        void SetMode(bool friendsOnly);
        void ClearFriends();
    }
}
