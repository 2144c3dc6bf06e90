/*
 * Keeps the jackpot live feed for one game template as a list of at most ten entries, with the
 * latest first. Each request sends the top entry's date as the prune date, or 0 when the list is
 * empty. Answered entries newer than that top entry go above the existing ones, and the list is
 * then cut back to ten. The numbered-page load is refused in favour of the template overload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.requsetbuilder;
using strange.extensions.injector.api;
using com.telrania.dice.legends.view.common.collection;
using com.telrania.dice.legends.view.common.collection.api;

namespace com.telrania.dice.legends.model.game.jackpot.livefeed
{
  public class JackpotLiveFeedModel : ScrollableListModel<LiveFeedItemDto>, IJackpotLiveFeedModel
  {
    public const int LiveFeedPageSize = 10;

    [Inject]
    public service.restclient.IRestClient ClientService { get; set; }

    [Inject]
    public IRequestBuidler<ClientServiceRequestBuilder.RequestType> RequestBuidler { get; set; }

    /// <summary>
    /// Local clock ticks when the last request was sent, not when it was answered.
    /// </summary>
    public long DataRequestTimeStamp { get; private set; }

    public override int PageSize
    {
      get { return LiveFeedPageSize; }
    }

    public override void LoadData(int page)
    {
      throw new NotSupportedException("Use overloaded method");
    }

    public void LoadData(long gameTemplateId)
    {
      var request = RequestBuidler.CreateRequest(ClientServiceRequestBuilder.RequestType.JackpotLiveFeed).Build();
      var depth = Players.FirstOrDefault();
      var parameters = new Dictionary<string, object>
      {
        {"templateId", gameTemplateId},
        {"size", PageSize},
        {"pruneDate", depth != null ? depth.Date : (long) 0}
      };
      DataRequestTimeStamp = DateTime.Now.Ticks;
      ClientService.Get<JackpotLiveFeedResponse>(request, parameters, r => AddPlayers(r.LiveFeeds));
    }

    /// <summary>
    /// Walking the answer backwards and inserting at index 0 keeps the answer's own order on top:
    /// with [x] held and [a, b] answered, the result is [a, b, x]. Every entry is compared with the
    /// top item of Players, which this loop never changes. With 8 held and 5 kept, the 13 rows are
    /// cut to the first 10.
    /// </summary>
    private void AddPlayers(IEnumerable<LiveFeed> players)
    {
      var items = Players.ToList();
      foreach (var x in players.Reverse())
      {
        var maxDate = Players.FirstOrDefault();
        if (maxDate != null && x.Date <= maxDate.Date)
          continue;
        items.Insert(0, new LiveFeedItemDto(x));
      }
      SetPlayers(items.Count <= PageSize ? items : items.GetRange(0, PageSize));
    }
  }

  /// <summary>
  /// Read-only player-list view of one LiveFeed entry: the name is the first name and the result is
  /// the score, while Place and Level are set by the caller.
  /// </summary>
  public class LiveFeedItemDto : IPlayerListItemModel
  {
    private readonly LiveFeed _source;

    public LiveFeedItemDto(LiveFeed source)
    {
      _source = source;
    }

    public long UserId
    {
      get { return _source.UserId; }
    }

    public string ImageUrl
    {
      get { return _source.UserImage; }
    }

    public string UserName
    {
      get { return _source.FirstName; }
    }

    public long Date
    {
      get { return _source.Date; }
    }

    public int Place { get; set; }

    public int Level { get; set; }

    public int Result
    {
      get { return _source.Score; }
    }
  }
}
