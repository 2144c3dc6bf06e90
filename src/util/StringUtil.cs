using System.Collections.Generic;
using System.Linq;

namespace com.telrania.dice.legends.util
{
	public static class StringUtil
	{
		/// <summary>
		/// Items joined with commas, e.g. {1, 5, 5} gives "1,5,5"; null gives an empty string.
		/// </summary>
		public static string FormatEnumerable<T>(IEnumerable<T> items)
		{
			if (items == null)
			{
				return string.Empty;
			}

			return string.Join(",", items.Select(i => i.ToString()).ToArray());
		}
	}
}
