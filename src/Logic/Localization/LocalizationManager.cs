using System.Collections.Generic;
using Jalsarix;

namespace Logic.Localization
{
	/// <summary>
	/// Texts by key in the current language, read from the localization table (Resources/Localization/localization.csv:
	/// a key column and one column a language).
	/// </summary>
	public class LocalizationManager : MonoSingleton<LocalizationManager>
	{
		private const string LOCALIZATION_PATH = "Localization/localization";

		private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

		public LanguageEnum CurLanguage { get; private set; }

		public void InitLocalization(LanguageEnum language)
		{
			CurLanguage = language;
			_values.Clear();
			CSVTable table = new CSVLoader().LoadCSV(LOCALIZATION_PATH);
			foreach (CSVRecord record in table.Records)
				_values[record.GetField("key")] = record.GetField(language.ToString());
		}

		/// <summary>A key with no text gives the key itself.</summary>
		public string GetLocalizationValue(string key)
		{
			string value;
			return _values.TryGetValue(key, out value) ? value : key;
		}
	}
}
