/*
 * Declares ad placement and size choices and the callback delegates for banner, interstitial,
 * native and rewarded-video ads. Each ad kind gets the same four delegates. Two are public: one
 * with no parameters and one that receives an error string. The other two are internal, have the
 * same shape, and also carry an int uniqueId.
 */
namespace AudienceNetwork
{
	/// <summary>
	/// CUSTOM is the first member with value 0, so an unset AdPosition reads as CUSTOM.
	/// </summary>
	public enum AdPosition
	{
		CUSTOM,
		TOP,
		BOTTOM
	}

	public enum AdSize
	{
		BANNER_HEIGHT_50,
		BANNER_HEIGHT_90,
		RECTANGLE_HEIGHT_250
	}

	public delegate void FBAdViewBridgeCallback();

	public delegate void FBAdViewBridgeErrorCallback(string error);

	/// <summary>
	/// Differs from the public error callback only by the leading int uniqueId parameter; the same
	/// pattern repeats for every ad kind below.
	/// </summary>
	internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);

	internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);

	public delegate void FBInterstitialAdBridgeCallback();

	public delegate void FBInterstitialAdBridgeErrorCallback(string error);

	internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);

	internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);

	public delegate void FBNativeAdBridgeCallback();

	public delegate void FBNativeAdBridgeErrorCallback(string error);

	internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);

	internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);

	public delegate void FBRewardedVideoAdBridgeCallback();

	public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

	internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);

	internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);

	/// <summary>
	/// All three settings calls return nothing, so an implementation gives the caller no result to
	/// check.
	/// </summary>
	internal interface IAdSettingsBridge
	{
		void addTestDevice(string deviceID);

		void setUrlPrefix(string urlPrefix);

		void setIsChildDirected(bool childDirected);
	}

	/// <summary>
	/// Two native ad kinds, NativeAd = 0 and NativeBannerAd = 1.
	/// </summary>
	internal enum NativeAdType
	{
		NativeAd,
		NativeBannerAd
	}
}
