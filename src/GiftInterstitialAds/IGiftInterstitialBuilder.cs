/*
 * Declares a builder whose one method returns an interstitial manager.
 */
namespace GiftInterstitialAds
{
	public interface IGiftInterstitialBuilder
	{
		IGiftInterstitialManager InterstitialManager ();
	}
}
