using Logic.Localization;

namespace Jalsarix
{
	/// <summary>
	/// Puts texts of the current language on labels. A key with no text shows the key itself.
	/// </summary>
	public static class LocalizationUtil
	{
		/// <summary>Treats the label's own text (the key set on it in the prefab) as the key.</summary>
		public static void ApplyLocalization(UILabel label)
		{
			ApplyLocalization(label, label.text);
		}

		public static void ApplyLocalization(UILabel label, string key)
		{
			label.text = LocalizationManager.Instance.GetLocalizationValue(key);
		}

		/// <summary>The text of the key used as a string.Format pattern, e.g. "x{0}" with 2 gives "x2".</summary>
		public static void ApplyLocalizationFormat(UILabel label, string key, params object[] args)
		{
			label.text = string.Format(LocalizationManager.Instance.GetLocalizationValue(key), args);
		}
	}
}
