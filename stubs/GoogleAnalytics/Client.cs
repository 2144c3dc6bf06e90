// Stand-in for the Google Analytics plugin (namespace GoogleAnalytics): its Client logs every hit it is sent and sends nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GoogleAnalytics
{
	/// <summary>
	/// Static hit sender. Hits are written to the console; the last one built with CreateHit is
	/// sent by Send.
	/// </summary>
	public class Client
	{
		private static GoogleAnalyticsHitType _hitType;
		private static readonly Dictionary<string, object> HitFields = new Dictionary<string, object>();

		protected Client()
		{
		}

		public static string AppVersion { get; set; }

		public static bool IsSessionStarted { get; private set; }

		public static void StartSession()
		{
			IsSessionStarted = true;
			Log("session start, app version " + AppVersion);
		}

		public static void SendScreenHit(string screenName)
		{
			Send(GoogleAnalyticsHitType.SCREENVIEW, new Dictionary<string, object> {{"screen", screenName}});
		}

		/// <summary>
		/// A value below zero is not sent.
		/// </summary>
		public static void SendEventHit(string category, string action, string label = null, int value = -1, bool nonInteraction = false)
		{
			var fields = new Dictionary<string, object> {{"category", category}, {"action", action}, {"label", label}};
			if (value >= 0) fields["value"] = value;
			if (nonInteraction) fields["nonInteraction"] = true;
			Send(GoogleAnalyticsHitType.EVENT, fields);
		}

		public static void SendTransactionHit(string transactionId, string affiliation, string currency, float revenue, float shipping, float tax)
		{
			Send(GoogleAnalyticsHitType.TRANSACTION, new Dictionary<string, object>
			{
				{"transactionId", transactionId}, {"affiliation", affiliation}, {"currency", currency},
				{"revenue", revenue}, {"shipping", shipping}, {"tax", tax}
			});
		}

		public static void SendItemHit(string transactionId, string name, string sku, float price, int quantity, string category, string currency)
		{
			Send(GoogleAnalyticsHitType.ITEM, new Dictionary<string, object>
			{
				{"transactionId", transactionId}, {"name", name}, {"sku", sku}, {"price", price},
				{"quantity", quantity}, {"category", category}, {"currency", currency}
			});
		}

		/// <summary>
		/// Starts building a hit; the Set calls fill it and Send sends it.
		/// </summary>
		public static void CreateHit(GoogleAnalyticsHitType hitType)
		{
			_hitType = hitType;
			HitFields.Clear();
		}

		public static void SetEventCategory(string category)
		{
			HitFields["category"] = category;
		}

		public static void SetEventAction(string action)
		{
			HitFields["action"] = action;
		}

		public static void SetEventLabel(string label)
		{
			HitFields["label"] = label;
		}

		public static void Send()
		{
			Send(_hitType, new Dictionary<string, object>(HitFields));
		}

		private static void Send(GoogleAnalyticsHitType hitType, IDictionary<string, object> fields)
		{
			Log(hitType + " " + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value)));
		}

		private static void Log(string message)
		{
			Console.WriteLine("[GoogleAnalytics stand-in] " + message);
		}
	}
}
