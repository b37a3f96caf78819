/*
 * Declares the callbacks an ad platform reports an interstitial's lifecycle through: request,
 * load, load failure, will-show, impression, click and close. Each is tagged with the platform
 * enum and a placement id, and load failure and will-show also carry an error string.
 */
namespace GiftInterstitialAds
{
	public interface ISSInterstitialAdDelegate
	{
		void InterstitialAdDidRequest(SSInterstitialAdPlatform platform, string placementId);
		void InterstitialAdLoaded(SSInterstitialAdPlatform platform, string placementId);
		void InterstitialAdFailToLoad(SSInterstitialAdPlatform platform, string placementId , string error);
		void InterstitialAdWillShow(SSInterstitialAdPlatform platform, string placementId, string error);
		void InterstitialAdDidImpression(SSInterstitialAdPlatform platform, string placementId);
		void InterstitialAdDidClick(SSInterstitialAdPlatform platform, string placementId);
		void InterstitialAdDidClose(SSInterstitialAdPlatform platform, string placementId);
	}


}
