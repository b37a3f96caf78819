/*
 * Enumerates interstitial platforms. count comes last, so its value is ten, the number of
 * platforms.
 */
namespace GiftInterstitialAds
{
    public enum SSInterstitialAdPlatform
    {
        vungle, // 0
        applovin, 
        adcolony,
        ironsource,
        fyber,
        unity,
        admob,
        fb_an,
        chartboost,
        dalbebex,
        count
    }
}
