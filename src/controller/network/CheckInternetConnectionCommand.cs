/*
 * Checks reachability synchronously. When the device reports no network, it dispatches the
 * internet error signal and fails, which stops a command sequence. The Retain/Release pair
 * completes within Execute.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace com.telrania.dice.legends.controller.network
{
	public class CheckInternetConnectionCommand : Command
	{
		[Inject] public ApplicationSignal.InternetConnectionError InternetConectionError { get; set; }

		public override void Execute()
		{
			GoogleAnalytics.Client.SendScreenHit("Loading_CheckInternetConnectionCommand");

			Retain();

			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				InternetConectionError.Dispatch();
				Fail();
			}

			Release();
		}
	}
}
