/*
 * Holds one leaderboard list, either all players or friends only, with the pages already loaded,
 * the friend ids and a total count. Only the all-players list allows paging.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.model.leaderboard
{
  public class LeaderboardListContainerModel
  {
    public enum LeaderboardType
    {
      All,
      Friends,
    }

    private readonly LeaderboardType _leaderboardType;
    public readonly List<LeaderboardItemDto> Leaderboard = new List<LeaderboardItemDto>();
    public readonly List<int> LoadedPages = new List<int>();

    public LeaderboardListContainerModel(LeaderboardType listType)
    {
      _leaderboardType = listType;
    }

    public IList<string> Friends { get; set; }

    public int Count { get; set; }

    public bool IsPagingEnabled { get { return _leaderboardType == LeaderboardType.All; } }

    public bool IsFriends { get { return _leaderboardType == LeaderboardType.Friends; } }

    public void SetFriends(IList<string> uids)
    {
      Friends = uids;
    }

    /// <summary>
    /// Numbers places from 1 in list order, so three rows get 1, 2 and 3; the list must be in rank
    /// order first.
    /// </summary>
    public void UpdatePlaces()
    {
      for (int i = 0; i < Leaderboard.Count; i++)
        Leaderboard[i].UpdatePlace(i + 1);
    }

    /// <summary>
    /// Count is kept as it was; only pages, rows and friends are reset.
    /// </summary>
    public void Clear()
    {
      LoadedPages.Clear();
      Leaderboard.Clear();
      Friends = null;
    }
  }
}
