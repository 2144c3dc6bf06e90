namespace com.telrania.dice.legends.util
{
	/// <summary>
	/// Player names as they are shown. Names are shown as they arrive; no decoding is done here.
	/// </summary>
	public static class UnicodeName
	{
		public static string DecodeName(string name)
		{
			return name ?? string.Empty;
		}
	}
}
