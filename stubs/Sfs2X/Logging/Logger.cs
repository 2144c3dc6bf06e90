// Replacement for the SmartFox 2X client: the client's logger and log levels.
using System;
using System.Collections.Generic;
using Sfs2X.Core;

namespace Sfs2X.Logging
{
	public enum LogLevel
	{
		DEBUG = 100,
		INFO = 200,
		WARN = 300,
		ERROR = 400
	}

	public class LoggerEvent : BaseEvent
	{
		public LoggerEvent(LogLevel level, IDictionary<string, object> args) : base(LogEventType(level), args)
		{
			Level = level;
		}

		public LogLevel Level { get; private set; }

		public static string LogEventType(LogLevel level)
		{
			return level.ToString();
		}
	}

	/// <summary>
	/// Messages at or above LoggingLevel go to the console (when EnableConsoleTrace is true) and
	/// to the listeners of their level, as an event whose Params["message"] is the text.
	/// </summary>
	public class Logger
	{
		private readonly SmartFox _smartFox;
		private readonly Dictionary<LogLevel, EventListenerDelegate> _listeners = new Dictionary<LogLevel, EventListenerDelegate>();

		public Logger(SmartFox smartFox)
		{
			_smartFox = smartFox;
			LoggingLevel = LogLevel.INFO;
			EnableConsoleTrace = true;
			EnableEventDispatching = true;
		}

		public LogLevel LoggingLevel { get; set; }
		public bool EnableConsoleTrace { get; set; }
		public bool EnableEventDispatching { get; set; }

		public void Debug(params string[] messages) { Log(LogLevel.DEBUG, string.Join(" ", messages)); }
		public void Warn(params string[] messages) { Log(LogLevel.WARN, string.Join(" ", messages)); }
		public void Error(params string[] messages) { Log(LogLevel.ERROR, string.Join(" ", messages)); }

		public void AddEventListener(LogLevel level, EventListenerDelegate listener)
		{
			EventListenerDelegate existing;
			_listeners.TryGetValue(level, out existing);
			_listeners[level] = existing + listener;
		}

		public void RemoveEventListener(LogLevel level, EventListenerDelegate listener)
		{
			EventListenerDelegate existing;
			if (_listeners.TryGetValue(level, out existing))
			{
				_listeners[level] = existing - listener;
			}
		}

		private void Log(LogLevel level, string message)
		{
			if (level < LoggingLevel)
			{
				return;
			}
			if (EnableConsoleTrace)
			{
				Console.WriteLine("[SFS - " + level + "] " + message);
			}
			EventListenerDelegate listener;
			if (EnableEventDispatching && _listeners.TryGetValue(level, out listener) && listener != null)
			{
				// Listeners added here are kept by this logger and called directly, within the Log
				// call. The SmartFox 2X logger instead sends the LoggerEvent through the SmartFox
				// client's event dispatching, where listeners added with SmartFox.AddLogListener
				// receive it.
				listener(new LoggerEvent(level, new Dictionary<string, object> { { "message", message } }));
			}
		}
	}
}
