/*
 * Fetches one page of game templates from the REST client service and stores it in the lobby model
 * at the page's starting index. It then lets the challenge model observe each template in the
 * page. The command stays retained until the response callback runs.
 */
using com.telrania.dice.legends.model.challenge;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.network.requsetbuilder;
using com.telrania.dice.legends.service.restclient;
using com.telrania.dice.legends.util;
using strange.extensions.command.impl;
using System.Collections.Generic;
using System.Linq;

namespace com.telrania.dice.legends.controller.lobby
{
    public class LoadGameTemplatePageCommand : EventCommand
    {
        public struct Args
        {
            public readonly int Page;
            public readonly int PageSize;

            public Args(int page, int pageSize)
            {
               Page = page;
                PageSize = pageSize;
            }
        }

        [Inject] public IRestClient RestClient { get; set; }

        [Inject] public ILobbyModel LobbyModel { get; set; }

        [Inject] public IChallengeModel ChallengeModel { get; set; }

        [Inject] public IRequestBuidler<ClientServiceRequestBuilder.RequestType> RequestBuidler { get; set; }

        public override void Execute()
        {
            Retain();

            var args = (Args) evt.data;

            var url = RequestBuidler.CreateRequest(ClientServiceRequestBuilder.RequestType.GameTemplatePage).Build();
            // Query parameters of the GET request: the page number and the page size.
            var urlParams = new Dictionary<string, object>
            {
                {"page", args.Page},
                {"size", args.PageSize}
            };

            RestClient.Get<GameTemplatePageResponse>(url, urlParams, response =>
            {
                // A null response marks the command failed and ends it before the exception is
                // thrown.
                if (response == null)
                {
                    Fail();
                    Release();
                    throw new System.ArgumentNullException();
                }

                DlLogger.LogInfo(DlLogger.LogCategory.Lobby, $"GameTemplatePageResponse  Page:{response.Page}, Count:{response.GameTemplates.Count()}");

                // The start index uses the page number echoed in the response, not the requested
                // one: page 2 with size 20 fills from index 40.
                LobbyModel.SetTemplateRange(response.Page*args.PageSize, response.GameTemplates);

                UpdateGameplayChallenges(response.GameTemplates);

                Release();
            });
        }

        /// <summary>
        /// Hands each template of the loaded page to the challenge model, one call per template.
        /// </summary>
        private void UpdateGameplayChallenges(IEnumerable<GameTemplate> gameTemplates)
        {
            foreach (var gameTemplate in gameTemplates)
            {
                ChallengeModel.ObserveGameProgress(gameTemplate);
            }
        }
    }
}
