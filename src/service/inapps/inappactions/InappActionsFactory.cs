/*
 * Maps a message's action id to an action class, creates a new instance on each call and injects
 * its dependencies through the Strange binder before returning it. An id with no mapping logs a
 * warning with the message id, action id and payload, then returns one shared action that
 * completes at once.
 */
namespace com.telrania.dice.legends.service.inapps.inappactions
{
	using System;
	using System.Collections.Generic;
	using com.telrania.dice.legends.service.inapps.dto;
	using com.telrania.dice.legends.service.inapps.inappactions.actions;
	using strange.extensions.injector.api;
	using UnityEngine;
	using com.telrania.dice.legends.util;

	public class InappActionsFactory : IInappActionsFactory
	{
		#region dependencies

		// ReSharper disable UnassignedField.Global
		[Inject]
		public IInjectionBinder Binder { get; set; }
		// ReSharper restore UnassignedField.Global

		#endregion

		private readonly Dictionary<int, Type> _actionsMap = new Dictionary<int, Type>
		{
			{2, typeof(InappActionCollectCoupon)},
			{3, typeof(InappActionOpenUrl)},
			{4, typeof(InappActionShowPp)},
			{25, typeof(InappActionConnectFb)},
			{201, typeof(InappActionOpenRoom)}
		};
		
		/// <summary>
		/// One shared instance is enough because it holds no state.
		/// </summary>
		private static readonly IInappAction ActionNone = new InappActionNone();

		#region IInappActionsFactory implementation

		public IInappAction GetActionForMessage(InappMessageDto message)
		{
			Type actionType;
			if (_actionsMap.TryGetValue(message.MessageActionId, out actionType))
			{
				// A fresh instance matters because actions such as the coupon one store a token, a
				// callback and event subscriptions per execution.
				var action = (IInappAction)Activator.CreateInstance(actionType);
				Binder.injector.Inject(action);
				return action;
			}

			DlLogger.LogWarning(DlLogger.LogCategory.Inapps, string.Format(
				"InappActionsFactory.GetActionForMessage: {0}, Can't find action for type: {1}:{2}",
				message.MessageId, message.MessageActionId, message.ActionData));

			return ActionNone;
		}

		#endregion

		#region Action None class

		public class InappActionNone : IInappAction
		{
			/// <summary>
			/// Reports true, so a non-promotion message is still collected and the next message
			/// follows.
			/// </summary>
			public void Execute(System.Action<bool> completeCallback, string payload = "")
			{
				completeCallback(true);
			}
		}

		#endregion
	}
}
