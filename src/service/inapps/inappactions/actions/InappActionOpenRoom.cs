/*
 * Fetches a game template by the id in the payload and opens it in the lobby if the player's level
 * allows it. In that case it completes with false, so no next message is shown. Otherwise it
 * completes with true.
 */
namespace com.telrania.dice.legends.service.inapps.inappactions.actions
{
	using System;
	using System.Collections.Generic;
	using com.telrania.dice.legends.model.dto;
	using com.telrania.dice.legends.model.user.api;
	using com.telrania.dice.legends.service.restclient;
	using com.telrania.dice.legends.service.network.requsetbuilder;
	using com.telrania.dice.legends.util;
	using com.telrania.dice.legends.view.lobby;

	public class InappActionOpenRoom : IInappAction
	{
		#region dependencies

		// ReSharper disable UnassignedField.Global
		[Inject]
		public LobbySignal.SelectGame SelectGameSignal { get; set; }

		[Inject]
		public IRestClient RestClient { get; set; }

		[Inject]
		public IRequestBuidler<ClientServiceRequestBuilder.RequestType> RequestBuidler { get; set; }

		[Inject]
		public IUserModel UserModel { get; set; }
		// ReSharper restore UnassignedField.Global

		#endregion

		public void Execute(Action<bool> completeCallback, string payload)
		{
			var url = RequestBuidler.CreateRequest(ClientServiceRequestBuilder.RequestType.GameTemplate).Build();
			// The payload string is sent as templateId without parsing.
			var parameters = new Dictionary<string, object> { { "templateId", payload } };

			RestClient.Get<GameTemplateResponse>(url, parameters, r =>
			{
				// A null reply also takes the else branch. For example, user level 5 against a
				// template level of 7 logs and completes with true.
				if (r != null && UserModel.Level >= r.GameTemplate.GameLevel)
				{
					DlLogger.LogInfo(DlLogger.LogCategory.Inapps,
						string.Format("InappActionOpenRoom.SelectGame: {0}, {1}", r.GameTemplate.Id, r.GameTemplate.Title));
					SelectGameSignal.Dispatch(r.GameTemplate);
					completeCallback(false);
				}
				else
				{
					DlLogger.LogInfo(DlLogger.LogCategory.Inapps,
						string.Format("InappActionOpenRoom.ClosePopup: {0}, {1}", r != null, UserModel.Level));
					completeCallback(true);
				}
			});
		}
	}
}
