/*
 * Pages a jackpot hall-of-fame list for the selected game from the REST client, ten entries per
 * page. Each page's answer is written into the inherited list at that page's offset, and its total
 * size becomes the player count. A page is requested at most once per model instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.service.network.requsetbuilder;
using com.telrania.dice.legends.view.common.collection;
using strange.extensions.injector.api;

namespace com.telrania.dice.legends.model.game.jackpot.halloffame
{
  public class JackpotHallOfFameModel : ScrollableListModel<JackpotHallOfFameDto>
  {
    private const int JackpotPageSize = 10;
    /// <summary>
    /// Page numbers already requested, so repeated scroll calls for the same page send nothing.
    /// </summary>
    private readonly List<int> _loadedPages = new List<int>();

    [Inject] public service.restclient.IRestClient ClientService { get; set; }

    [Inject] public lobby.api.ILobbyModel LobbyModel { get; set; }

    [Inject]
    public IRequestBuidler<ClientServiceRequestBuilder.RequestType> RequestBuidler { get; set; }

    public override int PageSize
    {
      get { return JackpotPageSize; }
    }

    public override void LoadData(int page)
    {
      if (_loadedPages.Contains(page))
        return;
      var request = RequestBuidler.CreateRequest(ClientServiceRequestBuilder.RequestType.JackpotHallOfFame).Build();
      var parameters = new Dictionary<string, object>
      {
        {"templateId", LobbyModel.SelectedGame.Id},
        {"page", page},
        {"size", PageSize}
      };
      util.DlLogger.LogInfo(util.DlLogger.LogCategory.ClientService,
        string.Format("Jackpot hall of fame. Request page: {0}", page));
      ClientService.Get<dto.JackpotHallOfFameResponse>(request, parameters, r =>
      {
        PlayerCount = r.TotalSize;
        if (r.Result == null || !r.Result.Any()) return;
        // Page 2 lands at index 20. A null or empty result still updates the player count but adds
        // no rows.
        AddRange(page*JackpotPageSize, r.Result.Select(x => new JackpotHallOfFameDto(x)));
      });
      // The page is marked when the request is sent, not when it answers, so a second call while
      // waiting also returns early.
      _loadedPages.Add(page);
    }
  }
}
