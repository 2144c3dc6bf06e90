/*
 * Gives the leaderboard its own list view type, which overrides SetMe with an empty body.
 */
using com.telrania.dice.legends.view.common.collection;
using UnityEngine;
using UnityEngine.UI;

namespace com.telrania.dice.legends.view.leaderboard
{
    public class LeaderboardScrollableListView : ScrollableListView
    {
        public override void SetMe(long userId, int place)
        {
            
        }
    }
    
}
