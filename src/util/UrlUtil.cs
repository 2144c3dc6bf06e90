namespace com.telrania.dice.legends.util
{
	public static class UrlUtil
	{
		/// <summary>
		/// Joins a base URL and a path with exactly one '/' between them, whether or not the base
		/// ends with one or the path starts with one: "http://host/" and "api/x" give
		/// "http://host/api/x". An empty part gives the other part unchanged.
		/// </summary>
		public static string Combine(string baseUrl, string path)
		{
			if (string.IsNullOrEmpty(baseUrl))
			{
				return path;
			}

			if (string.IsNullOrEmpty(path))
			{
				return baseUrl;
			}

			return baseUrl.TrimEnd('/') + "/" + path.TrimStart('/');
		}
	}
}
