/*
 * Loads in-app messages from the server into the model and handles the player collecting one.
 * CollectMessage finds the message by id and passes it to Model.CollectMessage before anything
 * else. If the player did not submit, it raises ShowNext at once. If the player submitted, it runs
 * the message's action, and the action's boolean result decides what follows. Promotion messages
 * never post a collect request and only raise ShowNext when that result is true. Other messages
 * post a collect request, and ShowNext fires after a successful reply only if the action returned
 * true.
 */
namespace com.telrania.dice.legends.service.inapps
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using com.telrania.dice.legends.service.inapps.api;
	using com.telrania.dice.legends.service.inapps.dto;
	using com.telrania.dice.legends.service.inapps.inappactions;
	using com.telrania.dice.legends.service.network.requsetbuilder;
	using com.telrania.dice.legends.service.restclient;
	using com.telrania.dice.legends.model.config;
	using com.telrania.dice.legends.model.inapps.api;
	using com.telrania.dice.legends.util;

	public class InappsService : IInappsService
	{
		#region dependencies

		[Inject]
		public IRequestBuidler<InappServiceRequestBuilder.RequestType> RequestBuidler { get; set; }

		[Inject]
		public IRestClient RestClient { get; set; }

		[Inject]
		public IInappActionsFactory ActionsFactory { get; set; }

		[Inject]
		public IInappsModel Model { get; set; }
		
		#endregion

		private const string TypePromomotion = "PROMOTION";


		#region IInappsService implementation

		public void LoadList()
		{
			DlLogger.LogInfo(DlLogger.LogCategory.Inapps, "InappsService.LoadList");

			var url = RequestBuidler.CreateRequest(InappServiceRequestBuilder.RequestType.Messages).Build();
			RestClient.Get<InappMessagesDto>(url, null, response =>
			{
				// A null reply throws inside the callback; a nonzero service code ends the
				// callback without changing the model.
				if (response == null) throw new ArgumentNullException("response");
				if (response.Service.Code != 0) return;

				Model.AddMessages(response.Messages);
			});
		}

		public void CollectMessage(int messageId, bool submit)
		{
			DlLogger.LogInfo(DlLogger.LogCategory.Inapps, string.Format("InappsService.CollectMessage -> id:{0}, submit:{1}", messageId, submit));

			// An unknown id returns quietly, so no action runs and ShowNext is not raised.
			var message = Model.Messages.FirstOrDefault(m => m.MessageId == messageId);
			if (message == null) return;
			Model.CollectMessage(message);

			if (submit)
			{
				var action = ActionsFactory.GetActionForMessage(message);
				// The callback may run later, after a popup or network reply. A promotion whose
				// action reports false gets neither ShowNext nor a collect request.
				action.Execute(showNext =>
				{
					if(showNext && message.MessageType == TypePromomotion)
					{
						FireShowNextMessage ();
					}
					else if (message.MessageType != TypePromomotion)
					{
						SendCollectRequest (messageId, showNext);
					}
				}, message.ActionData);
			}
			else
			{
				FireShowNextMessage();
			}
		}

		#endregion

		private void FireShowNextMessage()
		{
			if (ShowNext != null)
			{
				ShowNext();
			}
		}

		private void SendCollectRequest(int messageId, bool showNext)
		{
			DlLogger.LogInfo(DlLogger.LogCategory.Inapps, string.Format("InappsService.SendCollectRequest -> id:{0}, showNext:{1}", messageId, showNext));
			var url = RequestBuidler.CreateRequest(InappServiceRequestBuilder.RequestType.Messages).Build();
			var parameters = new Dictionary<string, object> {{"message_id", messageId}};
			// The id is sent as a parameter with an empty second dictionary. Success is judged
			// only by Service.Code being zero.
			RestClient.Post<BaseMessageDto>(url, parameters, new Dictionary<string, object>(),response =>
			{
				if (response == null) throw new ArgumentNullException("response");
				if (response.Service.Code != 0) return;

				DlLogger.LogInfo(DlLogger.LogCategory.Inapps, string.Format("Message Succesfully collected -> id:{0}, count in queue:{1}", messageId, Model.Messages.Count()));

				if (showNext) FireShowNextMessage();
			});
		}

		public event Action ShowNext;
	}
}
