using UnityEngine;

namespace GiftNativeAds
{
    /// <summary>
    /// The type of native ad in Gift
    /// </summary>
    public enum GiftNativeAdsType
    {
        /// <summary>
        /// Advertising image displayed on the bottom or top of the screen.
        /// </summary>
        So = 1,

        /// <summary>
        /// 600*100 Ad Banner
        /// </summary>
        Banner = 2,

        /// <summary>
        /// 600*500 Ad Banner
        /// </summary>
        StandardBanner = 3,

        /// <summary>
        /// Ad text(bigWinAd texture) + chest(chest texture)
        /// </summary>
        BigWin = 4,

        /// <summary>
        /// Card-style native ad
        /// </summary>
        CardAds = 5,
    }
}
