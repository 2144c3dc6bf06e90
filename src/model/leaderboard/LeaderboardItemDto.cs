/*
 * Read-only view of one leaderboard entry for a player list, with a place the container assigns
 * and a friend flag fixed at construction.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.util;
using com.telrania.dice.legends.view.common.collection.api;

namespace com.telrania.dice.legends.model.leaderboard
{
  public class LeaderboardItemDto : IPlayerListItemModel
  {
    private readonly LeaderBoard _source;

    public LeaderboardItemDto(LeaderBoard source, bool friend = false)
    {
      _source = source;
      IsFriend = friend;
    }

    public long UserId
    {
      get { return _source.UserId; }
    }

    public string ImageUrl
    {
      get { return _source.Avatar; }
    }

    public string UserName
    {
      get { return _source.FirstName; }
    }

    /// <summary>
    /// Stays 0 until UpdatePlace is called; the container numbers places from 1.
    /// </summary>
    public int Place { get; private set; }

    public int Level
    {
      get { return _source.Level; }
    }

    public double Balance
    {
      get { return _source.Balance; }
    }

    /// <summary>
    /// False unless the constructor is given true.
    /// </summary>
    public bool IsFriend { get; private set; }

    internal void UpdatePlace(int place)
    {
      Place = place;
    }
  }
}
