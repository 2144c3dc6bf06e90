/*
 * Keeps the lobby model in step with game server pushes and requests pages of game templates and
 * jackpot prizes. PostConstruct registers two handlers. Level-up progress pushes add unlocked
 * templates to the model and raise GamesUnlocked. Jackpot replies update each template's prize.
 * RequestTemplateRange dispatches a page-load command for each page touched by a range, skipping
 * pages already in RequestedPages. Jackpot requests send template ids as strings, and replies are
 * parsed back to numbers.
 */
using System.Collections.Generic;
using System.Linq;
using com.telrania.dice.legends.controller.lobby;
using com.telrania.dice.legends.model.config;
using com.telrania.dice.legends.model.lobby.api;
using com.telrania.dice.legends.model.dto;
using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.service.lobby.api;
using com.telrania.dice.legends.util;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using System;

namespace com.telrania.dice.legends.service.lobby.impl
{
	using services.logger.impl;

	public class LobbyService : ILobbyService
	{
		#region dependencies

		// ReSharper disable UnassignedField.Global
		[Inject]
		public ILobbyModel LobbyModel { get; set; }

		[Inject]
		public IGameServer GameServer { get; set; }

		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher Dispatcher { get; set; }
		// ReSharper restore UnassignedField.Global

		#endregion

		[PostConstruct]
		public void PostConstruct()
		{
			GameServer.AddResponseHandler<ProgressDataPush>(ServiceType.PROFILE, OnProgressReceived);
			GameServer.AddResponseHandler<JackpotPrizeResponse>(ServiceType.JACKPOT, UpdateJackpotPrizes);
		}

		private void OnProgressReceived(ProgressDataPush message)
		{
			// Other transaction types can carry unlock lists, but they are ignored here.
			if (message.TransactionType != BalanceTransactionType.LEVEL_UP_BONUS) return;

			foreach (var gameTemplate in message.UnlockGameTemplate)
			{
				LobbyModel.UnlockedGames.Add(gameTemplate);
			}

			// The event fires only when at least one template was unlocked and something is
			// subscribed.
			if (message.UnlockGameTemplate.Any() && GamesUnlocked != null)
			{
				GamesUnlocked(message.UnlockGameTemplate);
			}
		}

		public void RequestTemplateRange(int index, int pageSize)
		{
			// Walks at most pageSize items and stops at the list end. For example, index 8,
			// pageSize 5 and GameListSize 11 visit items 8, 9 and 10. These fall on pages 1, 1 and
			// 2, so up to two commands are sent.
			for (int i = 0; i < pageSize && (index + i) < LobbyModel.GameListSize; ++i)
			{
				int page = (index + i) / pageSize;

				if (LobbyModel.RequestedPages.Contains(page))
				{
					continue;
				}

				// The page is recorded before dispatch, so later items in this loop and later
				// calls skip it even while it is still loading.
				LobbyModel.RequestedPages.Add(page);

				Dispatcher.Dispatch(typeof(LoadGameTemplatePageCommand), new LoadGameTemplatePageCommand.Args(page, pageSize));
			}
		}

		public void RequestJackpotPrizes(IEnumerable<GameTemplate> gameTemplates)
		{
			var templatesList = gameTemplates.Select(t => t.Id.ToString()).ToList();
			var request = new JackpotPrizeRequest {TemplateIds = templatesList};

			GameServer.SendRequest(ServiceType.JACKPOT, request);
		}

		public void RequestJackpotPrize(GameTemplate gameTemplate)
		{
			RequestJackpotPrizes(new [] {gameTemplate});
		}

		public void UpdateJackpotPrizes(JackpotPrizeResponse jackpotPrizeResponse)
		{
			foreach (var jackpotPrize in jackpotPrizeResponse.JackpotPrizes)
			{
				// Keys are template ids in text form, matching the ToString ids sent in
				// RequestJackpotPrizes; a non-numeric key makes long.Parse throw.
				long templateId = long.Parse(jackpotPrize.Key);
				LobbyModel.UpdateJackpot(templateId, jackpotPrize.Value);
			}
		}

		public event Action<IEnumerable<GameTemplate>> GamesUnlocked;
	}
}
