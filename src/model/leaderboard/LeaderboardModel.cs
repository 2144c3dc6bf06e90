/*
 * Loads leaderboard rows from the REST service for two boards, all players and friends, keeping
 * each board's rows, total count and requested pages in its own container and showing the current
 * one through the base scrollable list. LoadData skips the request for a page already recorded.
 * Otherwise it builds query options and, in the response callback, splices the page into its
 * board's list at a position derived from the row counts of earlier pages that have arrived. The
 * callback captures the board that was current when the request was sent, so a late response still
 * lands in its own board even after SetMode switches boards. PostConstruct must run before
 * PageSize, LoadData or SetMode, because all three read the current container it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.service.network.requsetbuilder;
using com.telrania.dice.legends.service.restclient;
using com.telrania.dice.legends.view.common.collection;
using strange.extensions.injector.api;

namespace com.telrania.dice.legends.model.leaderboard
{
    // has friends and global leaderboard sections
    public class LeaderboardModel : ScrollableListModel<LeaderboardItemDto>, ILeaderboardModel
    {
        /// <summary>
        /// Page length used for the request size; a loaded page is inserted after the rows of the
        /// earlier pages that have arrived.
        /// </summary>
        private const int LeaderboardPageSize = 10;

        /// <summary>
        /// Board holding every player's rows; paging and friend filtering are decided by each
        /// container's own flags.
        /// </summary>
        private LeaderboardListContainerModel _leaderboard;
        private LeaderboardListContainerModel _leaderboardFriends;

        /// <summary>
        /// Board whose rows the base list shows and whose flags shape the next request.
        /// </summary>
        private LeaderboardListContainerModel _currentLeaderboardContainer;

        // Row counts of the pages that have arrived, per board, keyed by page number.
        private readonly Dictionary<LeaderboardListContainerModel, SortedDictionary<int, int>> _arrivedPageSizes =
            new Dictionary<LeaderboardListContainerModel, SortedDictionary<int, int>>();

        [Inject]
        public IRequestBuidler<ClientServiceRequestBuilder.RequestType> RequestBuidler { get; set; }

        [Inject]
        public IRestClient ClientService { get; set; }

        /// <summary>
        /// Int32.MaxValue only reaches the base class, because the request sends "size" only when
        /// paging is enabled.
        /// </summary>
        public override int PageSize
        {
            get
            {
                return _currentLeaderboardContainer.IsPagingEnabled ? LeaderboardPageSize : Int32.MaxValue;
            }
        }

        [PostConstruct]
        public void PostConstrucet()
        {
            _leaderboard = new LeaderboardListContainerModel(LeaderboardListContainerModel.LeaderboardType.All);
            _leaderboardFriends = new LeaderboardListContainerModel(LeaderboardListContainerModel.LeaderboardType.Friends);
            // The friends board is the one shown until SetMode picks another.
            _currentLeaderboardContainer = _leaderboardFriends;
        }


        public override void LoadData(int page)
        {
            // A page is recorded as loaded as soon as its request is sent, so a repeated call
            // before the response arrives only refreshes the list instead of asking again.
            if (_currentLeaderboardContainer.LoadedPages.Contains(page))
            {
                FireUpdate();
                return;
            }

            var url = RequestBuidler.CreateRequest(ClientServiceRequestBuilder.RequestType.LeaderBoard).Build();

            var options = new Dictionary<string, object>();

            if (_currentLeaderboardContainer.IsPagingEnabled)
            {
                options.Add("page", page);
                options.Add("size", PageSize);
            }

            if (_currentLeaderboardContainer.IsFriends)
            {
                // Friend ids are sent as one comma-joined string, for example "a,b,c".
                options.Add("snIds", String.Join(",", _currentLeaderboardContainer.Friends.ToArray()));
            }

            // Captured so the callback writes into the board that made the request, not whichever
            // board is current when it returns.
            var currentModel = _currentLeaderboardContainer;

            ClientService.Get<com.telrania.dice.legends.model.dto.LeaderBoardResponse>(url, options, response => {
                if (response == null)
                {
                    throw new ArgumentNullException("response");
                }

                currentModel.Count = response.TotalSize;
                int insertPosition = 0;
                if (currentModel.IsPagingEnabled)
                {
                    SortedDictionary<int, int> arrived;
                    if (!_arrivedPageSizes.TryGetValue(currentModel, out arrived))
                    {
                        arrived = new SortedDictionary<int, int>();
                        _arrivedPageSizes[currentModel] = arrived;
                    }
                    // An empty list means the board's earlier rows are gone, so old page sizes are
                    // dropped to keep them from shifting new pages.
                    if (currentModel.Leaderboard.Count == 0)
                    {
                        arrived.Clear();
                    }
                    // Rows of lower-numbered arrived pages come first; with pages 0 and 2 holding
                    // 10 rows each, page 1 goes in at 10, between them. Min keeps the index within
                    // the list so InsertRange never gets a position past its end.
                    insertPosition = Math.Min(arrived.Where(p => p.Key < page).Sum(p => p.Value), currentModel.Leaderboard.Count);
                    arrived[page] = response.LeaderBoards.Count();
                }
                else
                {
                    insertPosition = 0;
                    // Without paging the response is the whole board, so it replaces the old rows.
                    currentModel.Leaderboard.Clear();
                }
                currentModel.Leaderboard.InsertRange(insertPosition, response.LeaderBoards.Select(x => new LeaderboardItemDto(x, currentModel.IsFriends)));
                currentModel.UpdatePlaces();

                if (_currentLeaderboardContainer != currentModel)
                {
                    // display results from the most recent request even if it has been completed earlier
                    return;
                }

                // Only the current board's results reach the list; a response for a board switched
                // away from is kept for later SetMode calls.
                PlayerCount = currentModel.Count;
                SetPlayers(currentModel.Leaderboard);
            });

            // Runs right after the request is queued, before the callback has filled in any rows.
            _currentLeaderboardContainer.LoadedPages.Add(page);
        }

        public void SetFriends(IList<string> uids)
        {
            _leaderboardFriends.SetFriends(uids);
        }

        /// <summary>
        /// Switching shows the chosen board's cached rows and count at once, without sending any
        /// request.
        /// </summary>
        public void SetMode(bool friendsOnly)
        {
            _currentLeaderboardContainer = friendsOnly ? _leaderboardFriends : _leaderboard;

            PlayerList.Clear();
            AddRange(0, _currentLeaderboardContainer.Leaderboard);
            PlayerCount = _currentLeaderboardContainer.Count;
        }

        public void ClearFriends()
        {
            _leaderboardFriends.Clear();
        }
    }
}
