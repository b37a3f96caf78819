/*
 * Keeps every attribution event in memory as one text line, its kind first and then any value,
 * e.g. "unlock_map 3" or "iap 4.99"; nothing here sends or clears the list.
 */
using System.Collections.Generic;

namespace Analystic.EventLogger
{
	/// <summary>
	/// The attribution events (AppsFlyer's), recorded newest last.
	/// </summary>
	public static class AfEventLogger
	{
		public static readonly List<string> LoggedEvents = new List<string>();

		public static void LogEvent(string text)
		{
			LoggedEvents.Add(text);
		}

		public static void LogUnlockMap(int mapIndex)
		{
			LogEvent("unlock_map " + mapIndex);
		}

		public static void LogIap(string price)
		{
			LogEvent("iap " + price);
		}

		public static void LogIapUser()
		{
			LogEvent("iap_user");
		}
	}
}
