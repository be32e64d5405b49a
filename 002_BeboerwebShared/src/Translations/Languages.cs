/*
 * Lists the supported languages and turns a language code string into the matching enum value.
 */
namespace Beboerweb.Shared.Translations
{
	using System;
	using System.Linq;

	public static class Languages
	{

		public enum Language
		{
			DA,
			EN,
			GR
		}

		public static Language ParseToEnum(string language)
		{
			// Matching is exact and case-sensitive, so "da", an unknown code or null makes First
			// throw InvalidOperationException.
			return Enum.GetValues(typeof(Language)).Cast<Language>().First(l => l.ToString() == language);
		}
	}
}
