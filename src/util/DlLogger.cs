using System;
using UnityEngine;

namespace com.telrania.dice.legends.util
{
	/// <summary>
	/// The game's log. Each message has a level and a category; messages below the level set with
	/// SetLogLevel are dropped, the others go to Unity's console through Debug, prefixed with their
	/// category.
	/// </summary>
	public static class DlLogger
	{
		public enum LogLevel
		{
			Info,
			Warning,
			Error
		}

		public enum LogCategory
		{
			Main,
			Application,
			Login,
			Sfs,
			Preloading,
			AssetBundle,
			ClientService,
			Serialization,
			Popups,
			Lobby,
			Gameplay,
			Payments,
			Inapps,
			Audio
		}

		private static LogLevel _logLevel = LogLevel.Info;

		public static void SetLogLevel(LogLevel logLevel)
		{
			_logLevel = logLevel;
		}

		public static void Log(LogLevel level, LogCategory category, object message)
		{
			if (level < _logLevel)
			{
				return;
			}

			string text = string.Format("[{0}] {1}", category, message);
			switch (level)
			{
				case LogLevel.Error:
					Debug.LogError(text);
					break;

				case LogLevel.Warning:
					Debug.LogWarning(text);
					break;

				default:
					Debug.Log(text);
					break;
			}
		}

		public static void LogInfo(object message)
		{
			Log(LogLevel.Info, LogCategory.Main, message);
		}

		public static void LogInfo(LogCategory category, object message)
		{
			Log(LogLevel.Info, category, message);
		}

		public static void LogWarning(object message)
		{
			Log(LogLevel.Warning, LogCategory.Main, message);
		}

		public static void LogWarning(LogCategory category, object message)
		{
			Log(LogLevel.Warning, category, message);
		}

		/// <summary>
		/// An exception passed here is logged with its stack trace, as LogException does.
		/// </summary>
		public static void LogError(object message)
		{
			var exception = message as Exception;
			if (exception != null)
			{
				LogException(exception);
				return;
			}

			Log(LogLevel.Error, LogCategory.Main, message);
		}

		public static void LogError(LogCategory category, object message)
		{
			Log(LogLevel.Error, category, message);
		}

		/// <summary>
		/// Exceptions are errors, so they are never filtered out by the log level.
		/// </summary>
		public static void LogException(Exception exception)
		{
			Debug.LogException(exception);
		}
	}
}
