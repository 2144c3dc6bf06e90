using System;
using System.Collections.Generic;

namespace com.telrania.dice.legends.util
{
	/// <summary>
	/// Measures how long the player waits for parts of the game (launch, login screen, lobby,
	/// games, dialogs). A timer is started by name and completed by the same name; completing logs
	/// the elapsed time and, when asked, reports it to analytics.
	/// </summary>
	public static class TimeTracker
	{
		public enum Elements
		{
			Initial,
			LoginScreen,
			MainLobby,
			JackpotTutorial
		}

		private static readonly Dictionary<string, DateTime> Timers = new Dictionary<string, DateTime>();

		public static void StartTimer(Elements element)
		{
			StartTimer(element.ToString());
		}

		/// <summary>
		/// Starting a running timer again restarts it.
		/// </summary>
		public static void StartTimer(string name)
		{
			Timers[name] = DateTime.UtcNow;
		}

		public static void CompleteTimer(Elements element, bool sendToAnalytics = false)
		{
			CompleteTimer(element.ToString(), sendToAnalytics);
		}

		/// <summary>
		/// Stops the timer. A timer that was never started, or is already complete, is ignored.
		/// </summary>
		public static void CompleteTimer(string name, bool sendToAnalytics)
		{
			DateTime start;
			if (!Timers.TryGetValue(name, out start))
			{
				return;
			}

			Timers.Remove(name);
			var milliseconds = (int) (DateTime.UtcNow - start).TotalMilliseconds;
			DlLogger.LogInfo(DlLogger.LogCategory.Application, string.Format("Timer {0}: {1} ms", name, milliseconds));

			if (sendToAnalytics)
			{
				GoogleAnalytics.Client.SendEventHit("Timing", name, string.Empty, milliseconds, false);
			}
		}
	}
}
