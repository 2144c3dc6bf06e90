using System;

namespace com.telrania.dice.legends.util
{
	public static class TimeUtil
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Server time stamps are milliseconds since 1970-01-01 UTC; the result is local time.
		/// </summary>
		public static DateTime FromUnixTime(long unixTimeMilliseconds)
		{
			return Epoch.AddMilliseconds(unixTimeMilliseconds).ToLocalTime();
		}
	}
}
