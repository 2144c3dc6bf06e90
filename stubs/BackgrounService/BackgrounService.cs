// Stand-in for the game's native device bridge (BackgrounService: app badge, daily bonus badge timer, deep link the app was opened with): logs what it is sent and keeps the deep link in memory.
using System;

public static class BackgrounService
{
	private static string _deepLinkData;

	public static int BadgeCount { get; private set; }

	public static void SetBadgeCount(int count)
	{
		Log("SetBadgeCount " + count);
		BadgeCount = count;
	}

	public static void SetDailyBonusBadgeByTimer()
	{
		Log("SetDailyBonusBadgeByTimer");
	}

	/// <summary>
	/// The link the app was opened with, its query part ("?CouponId=..."); null when there was none.
	/// </summary>
	public static string GetDeepLinkData()
	{
		return _deepLinkData;
	}

	public static void ClearDeepLinkData()
	{
		_deepLinkData = null;
	}

	/// <summary>
	/// What the device would do when the app is opened through a link: the host or a test sets it.
	/// </summary>
	public static void SetDeepLinkData(string link)
	{
		Log("deep link " + link);
		_deepLinkData = link;
	}

	private static void Log(string message)
	{
		Console.WriteLine("[BackgrounService stand-in] " + message);
	}
}
