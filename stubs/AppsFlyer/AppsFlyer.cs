// Stand-in for the AppsFlyer marketing plugin (AppsFlyer): logs what it is sent; nothing leaves the machine and no conversion data is delivered.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
	public static void init(string devKey)
	{
		Log("init " + devKey);
	}

	public static void setAppID(string appId)
	{
		Log("setAppID " + appId);
	}

	public static void setCollectAndroidID(bool collect)
	{
		Log("setCollectAndroidID " + collect);
	}

	public static void setCurrencyCode(string currencyCode)
	{
		Log("setCurrencyCode " + currencyCode);
	}

	/// <summary>
	/// The plugin would call back the named methods on the named GameObject when the install's
	/// attribution arrives; with no attribution service nothing comes back.
	/// </summary>
	public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod)
	{
		Log("loadConversionData " + callbackObject + "." + callbackMethod + " / " + callbackFailedMethod);
	}

	/// <summary>
	/// The rich events sent so far, in order, as "name key=value, ..." (not in the plugin's API; for tests).
	/// </summary>
	public static readonly List<string> TrackedEvents = new List<string>();

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		var sent = eventName + " " +
			(eventValues != null ? string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value)) : string.Empty);
		lock (TrackedEvents) TrackedEvents.Add(sent.TrimEnd());
		Log("trackRichEvent " + sent);
	}

	private static void Log(string message)
	{
		Console.WriteLine("[AppsFlyer stand-in] " + message);
	}
}
