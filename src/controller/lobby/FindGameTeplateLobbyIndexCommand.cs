/*
 * Finds the position of a game template in the paged lobby list and reports it through the
 * OnComplete callback. If the lobby model already holds the template, the callback runs at once.
 * Otherwise the command retains itself, listens for loaded ranges and requests one page at a time.
 * It stops when the template appears or when every page of the list has been requested, then
 * unsubscribes and releases.
 */
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.service.lobby.api;
using strange.extensions.command.impl;
using System;
using System.Linq;
using UnityEngine;

namespace com.telrania.dice.legends.controller.lobby
{
    public class FindGameTeplateLobbyIndexCommand : EventCommand
    {
        /// <summary>
        /// Event payload read from evt.data; the cast in Execute expects exactly this type.
        /// </summary>
        public struct Args
        {
            public readonly int PageSize;
            public readonly GameTemplate Template;
            public readonly Action<int> OnComplete;

            public Args(GameTemplate template, int pageSize, Action<int> onComplete)
            {
                Template = template;
                PageSize = pageSize;
                OnComplete = onComplete;
            }
        }

        [Inject] public ILobbyModel LobbyModel { get; set; }

        [Inject] public ILobbyService LobbyService { get; set; }

        private GameTemplate _template;
        private int _pageSize;
        private Action<int> _onComplete;

        public override void Execute()
        {
            var args = (Args) evt.data;
            _template = args.Template;
            _pageSize = args.PageSize;
            _onComplete = args.OnComplete;

            int index;

            if (LobbyModel.TryGetTemplateIndex(_template, out index))
            {
                _onComplete(index);
            }
            else
            {
                // Retain keeps the command alive past Execute, since the answer arrives later
                // through TemplateRangeLoaded; OnTemplateRangeLoaded ends it with Release.
                Retain();
                LobbyModel.TemplateRangeLoaded += OnTemplateRangeLoaded;

                RequestNextPage();
            }
        }

        private void RequestNextPage()
        {
            // Always asks for the page after the highest one requested so far, so pages already
            // requested are not fetched again. The service takes the page's first index.
            var nextPage = LobbyModel.RequestedPages.Max() + 1;

            // For page 2 with page size 20 the requested range starts at index 40 and holds 20
            // templates.
            LobbyService.RequestTemplateRange(nextPage * _pageSize, _pageSize);
        }

        private void OnTemplateRangeLoaded()
        {
            int index;

            if (LobbyModel.TryGetTemplateIndex(_template, out index))
            {
                _onComplete(index);
            }
            else
            {
                // Requesting stops once the number of requested pages reaches the list's page
                // count, rounded up. With GameListSize 45 and page size 20 that is CeilToInt(2.25)
                // = 3 pages. If the template is still not found by then, the callback is not
                // called.
                if (LobbyModel.RequestedPages.Count < Mathf.CeilToInt(LobbyModel.GameListSize/(float) _pageSize))
                {
                    RequestNextPage();
                    return;
                }
            }

            LobbyModel.TemplateRangeLoaded -= OnTemplateRangeLoaded;
            Release();
        }
    }
}
