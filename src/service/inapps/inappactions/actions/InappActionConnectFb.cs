/*
 * Dispatches the Facebook login command with the trigger that opens the connect popup, then
 * completes at once with false. For a non-promotion message, the collect request is posted but the
 * next message is not shown afterwards.
 */
namespace com.telrania.dice.legends.service.inapps.inappactions.actions
{
	using System;
	using strange.extensions.context.api;
	using strange.extensions.dispatcher.eventdispatcher.api;
	using com.telrania.dice.legends.service.userservice.platform.facebook;
	using com.telrania.dice.legends.controller.social.facebook;

	public class InappActionConnectFb : IInappAction
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher Dispatcher { get; set; }

		public void Execute(Action<bool> completeCallback, string payload = "")
		{
			Dispatcher.Dispatch(typeof(FbLoginCommand), FacebookConnectFsm.FbTrigger.FireConnectPopup);
			completeCallback(false);
		}
	}
}
