using System.Globalization;

/// <summary>
/// Numbers from texts (server fields, prices without their currency sign); a text that is not a
/// number gives 0.
/// </summary>
public static class ConvertUtil
{
	public static double Str2Double(string text)
	{
		double value;
		return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0d;
	}

	public static long Str2Long(string text)
	{
		long value;
		return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0L;
	}
}
