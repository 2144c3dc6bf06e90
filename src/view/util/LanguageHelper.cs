using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace com.telrania.dice.legends.view.util
{
	public static class LanguageHelper
	{
		private const string DefaultIso = "en";

		/// <summary>
		/// The two-letter ISO 639-1 code of the device's language (Application.systemLanguage),
		/// e.g. "en" for English or "zh" for ChineseSimplified. The language is matched by its
		/// English name; Unknown, or a language no culture names, gives "en".
		/// </summary>
		public static string SystemLanguageToIso()
		{
			var language = Application.systemLanguage.ToString();
			if (language == SystemLanguage.Unknown.ToString())
			{
				return DefaultIso;
			}

			var cultures = CultureInfo.GetCultures(CultureTypes.NeutralCultures)
				.Where(c => !string.IsNullOrEmpty(c.Name) && c.TwoLetterISOLanguageName.Length == 2)
				.ToList();
			var culture = cultures.FirstOrDefault(c => c.EnglishName == language)
				?? cultures.FirstOrDefault(c => language.StartsWith(c.EnglishName, StringComparison.Ordinal));

			return culture != null ? culture.TwoLetterISOLanguageName : DefaultIso;
		}
	}
}
