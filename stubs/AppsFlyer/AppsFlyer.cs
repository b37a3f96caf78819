// Stand-in for the AppsFlyer attribution SDK (global AppsFlyer class): it keeps the settings and records the
// events it is given; nothing is sent and no conversion data comes back.
using System.Collections.Generic;

public static class AppsFlyer
{
	public static string DevKey { get; private set; }

	public static string AndroidId { get; private set; }

	public static string CustomerUserId { get; private set; }

	/// <summary>Name of the object the SDK would send conversion data to.</summary>
	public static string ConversionDataCallbackObject { get; private set; }

	/// <summary>Stand-in record: the events tracked, oldest first.</summary>
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Events = new List<KeyValuePair<string, Dictionary<string, string>>>();

	public static void init(string devKey) => DevKey = devKey;

	public static void setAndroidIdData(string androidId) => AndroidId = androidId;

	public static void loadConversionData(string callbackObject) => ConversionDataCallbackObject = callbackObject;

	public static void setCustomerUserID(string id) => CustomerUserId = id;

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Events.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
	}
}
