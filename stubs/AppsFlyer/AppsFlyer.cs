// Stand-in for the AppsFlyer attribution SDK (global AppsFlyer class): it keeps the settings it is given;
// nothing is sent and no conversion data comes back.

public static class AppsFlyer
{
	public static string DevKey { get; private set; }

	public static string AndroidId { get; private set; }

	public static string CustomerUserId { get; private set; }

	/// <summary>Name of the object the SDK would send conversion data to.</summary>
	public static string ConversionDataCallbackObject { get; private set; }

	public static void init(string devKey) => DevKey = devKey;

	public static void setAndroidIdData(string androidId) => AndroidId = androidId;

	public static void loadConversionData(string callbackObject) => ConversionDataCallbackObject = callbackObject;

	public static void setCustomerUserID(string id) => CustomerUserId = id;
}
