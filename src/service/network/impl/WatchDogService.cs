/*
 * Turns game-server connection drops into application signals. Once started, it dispatches
 * ConnectionLost on each drop and then waits for the next successful login to dispatch
 * ConnectionRestored once. The _isRunning flag makes repeated Start or Stop calls do nothing.
 */
using UnityEngine;

using com.telrania.dice.legends.service.network.api;
using com.telrania.dice.legends.util;
using strange.extensions.injector.api;

namespace com.telrania.dice.legends.service.network.impl
{
	public class WatchDogService : IWatchDogService
	{
		bool _isRunning;

		[Inject]
		public IGameServer GameServer { get; set; }

		[Inject]
		public ApplicationSignal.ConnectionLost ConnectionLostSignal { get; set;}

		[Inject]
		public ApplicationSignal.ConnectionRestored ConnectionRestoredSignal { get; set;}

		public void Start()
		{
			if (_isRunning)
				return;

			GameServer.ConnectionLost += OnConnectionLost;

			DlLogger.LogInfo(DlLogger.LogCategory.Application, "Watch Dog started");
			_isRunning = true;
		}

		public void Stop()
		{
			if (!_isRunning)
				return;

			GameServer.LoginSuccess -= OnLoginSuccess;
			GameServer.ConnectionLost -= OnConnectionLost;

			DlLogger.LogInfo(DlLogger.LogCategory.Application, "Watch Dog stopped");
			_isRunning = false;
		}

		void OnConnectionLost()
		{
			GameServer.LoginSuccess -= OnLoginSuccess;
			// Removing first keeps a single subscription when several drops come before a login.
			GameServer.LoginSuccess += OnLoginSuccess;
			ConnectionLostSignal.Dispatch();
		}

		void OnLoginSuccess()
		{
			// Unsubscribes at once, so a later login with no drop before it dispatches nothing.
			GameServer.LoginSuccess -= OnLoginSuccess;

			ConnectionRestoredSignal.Dispatch();
		}

    }
}
