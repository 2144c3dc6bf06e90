/*
 * Forwards the SmartFox client's own log output into DlLogger under the Sfs category instead of
 * the client console. EnableLogging sets the client's level, turns console tracing off and
 * subscribes one handler per SmartFox level. DisableLogging removes those same handlers. Each
 * handler reads the "message" parameter and passes it to SendToLog with a mapped DlLogger level.
 */
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Logging;
using com.telrania.dice.legends.util;

namespace com.telrania.dice.legends.service.network.impl
{
	public class SmartFoxLogProxy
	{
		/// <summary>
		/// Only reflects which of EnableLogging or DisableLogging was called last; it is not read
		/// back from the client.
		/// </summary>
		public bool IsLogging { get; private set; }

		public void EnableLogging(SmartFox smartFox, LogLevel loggingLevel)
		{
			smartFox.Log.LoggingLevel = loggingLevel;
			smartFox.Log.EnableConsoleTrace = false;

			smartFox.AddLogListener(LogLevel.DEBUG, OnDebugMessage);
			smartFox.AddLogListener(LogLevel.INFO, OnInfoMessage);
			smartFox.AddLogListener(LogLevel.WARN, OnWarnMessage);
			smartFox.AddLogListener(LogLevel.ERROR, OnErrorMessage);

			IsLogging = true;
		}

		public void DisableLogging(SmartFox smartFox, LogLevel loggingLevel)
		{
			smartFox.RemoveLogListener(LogLevel.DEBUG, OnDebugMessage);
			smartFox.RemoveLogListener(LogLevel.INFO, OnInfoMessage);
			smartFox.RemoveLogListener(LogLevel.WARN, OnWarnMessage);
			smartFox.RemoveLogListener(LogLevel.ERROR, OnErrorMessage);

			IsLogging = false;
		}

		/// <summary>
		/// SmartFox DEBUG messages are logged at DlLogger's Info level, since the mapping has no
		/// separate debug level.
		/// </summary>
		private void OnDebugMessage(BaseEvent evt)
		{
			string message = (string) evt.Params["message"];
			SendToLog(DlLogger.LogLevel.Info, message);
		}

		private void OnInfoMessage(BaseEvent evt)
		{
			string message = (string) evt.Params["message"];
			SendToLog(DlLogger.LogLevel.Info, message);
		}

		private void OnWarnMessage(BaseEvent evt)
		{
			string message = (string) evt.Params["message"];
			SendToLog(DlLogger.LogLevel.Warning, message);
		}

		private void OnErrorMessage(BaseEvent evt)
		{
			string message = (string) evt.Params["message"];
			SendToLog(DlLogger.LogLevel.Error, message);
		}

		/// <summary>
		/// Every forwarded message shares the Sfs category, so only the level tells where it came
		/// from.
		/// </summary>
		private void SendToLog(DlLogger.LogLevel level, string message)
		{
			DlLogger.Log(level, DlLogger.LogCategory.Sfs, message);
		}
	}
}
