/*
 * Declares the native ad platforms, the image-load options, the register, click and close
 * delegates, and the manager and builder interfaces. A manager starts from a list of placement
 * models and then shows or dismisses ads by place name. Banner, big-win and card shows return a
 * bool, and the handlers receive the ad type, platform, place, placement key and id.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GiftNativeAds
{
    /// <summary>
    /// Platforms providing native ads
    /// </summary>
    public enum GiftUnityNativeAdsPlatform {
        fb_an,
        admob,
        /// <summary>
        /// count is two, the number of platforms listed before it.
        /// </summary>
        count
    }

    /// <summary>
    /// Which images of a native ad are loaded
    /// </summary>
    public enum GiftUnityNativeAdsLoadImageOption {
        /// <summary>
        /// None is zero, which is the enum's default value.
        /// </summary>
        None,
        Icon,
        Cover,
        All
    }

    public delegate void NativeAdsDidRegester(GiftNativeAdsType type, string platform, string place, string placementKey, string placementId);
    public delegate void NativeAdsDidClick(GiftNativeAdsType type, string platform, string place, string placementKey, string placementId);
    public delegate void NativeAdsDidClose(GiftNativeAdsType type, string platform, string place, string placementKey, string placementId);

    public interface IGiftNativeAdsManager
    {
        void StartNativeAds(List<GiftUnityNativeAdsPlacementModel> placementModels);
        bool ShowBannerAdAtPlace(string place);
        void DismissBannerAdAtPlace(string place);
        void ShowStandardBannerAds(string place);
        void DismissStandardBannerAds(string place);
        void ShowSoAds(string place);
        bool ShowBigWinAds(int reward, string place, string adStyle, string chestStyle);
        bool ShowCardAd(string style, string place);
        void SetNativeAdsDidRegesterHandler(NativeAdsDidRegester handler);
        void SetNativeAdsDidClickHandler(NativeAdsDidClick handler);
        void SetNativeAdsDidCloseHandler(NativeAdsDidClose handler);
    }

    public interface IGiftNativeAdsManagerBuilder
    {
        IGiftNativeAdsManager NativeAdManager();
    }
}
