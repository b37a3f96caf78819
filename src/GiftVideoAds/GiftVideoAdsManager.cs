/*
 * Defines the video platform list, the placement-id states, a Ready/Loading status, the handler
 * delegates, and the manager, builder and delegate interfaces. Callers start the manager with an
 * initialization model and register status observers plus single will-play and did-finish
 * handlers. They then check readiness and play by placement key.
 */
namespace GiftVideoAds
{
    /// <summary>
    /// Gifth platform type for video
    /// </summary>
    public enum GiftVideoAdType
    {
        vungle,   //0
        applovin,
        adcolony,
        ironsource,
        fyber,
        unity,
        admob,
        fb_an,
        chartboost,
        dalbebex,
        /// <summary>
        /// count is ten, one past dalbebex. The order and values match SSInterstitialAdPlatform.
        /// </summary>
        count
    }

    public enum PlacementIDState
    {
        Idle,
        Requesting,
        CalmDown,
        Disable
    }

    public enum ZFRewardVideoStatus
    {
        Ready,
        Loading
    }

    public delegate void GiftVideoStatusDidUpdateHandler(string placementKey, bool isReady);
    public delegate void GiftVideoWillPlayHandler(GiftVideoAdType platform, string placementId, string errorMsg);
    public delegate void GiftVideoDidFinishHandler(GiftVideoAdType platform, string placementId, bool hasReward);

    public interface IGiftVideoAdsManager
    {
        void StartVideo(GiftVideoInitializationModel model);
        void AddVideoStatusUpdatingObserver(GiftVideoStatusDidUpdateHandler handler);
        void RemoveVideoStatusUpdatingObserver(GiftVideoStatusDidUpdateHandler handler);
        void SetVideoWillPlayHandler(GiftVideoWillPlayHandler handler);
        void SetVideoDidFinishHandler(GiftVideoDidFinishHandler handler);
        void PlayVideo(string place, string placementKey);
        /// <summary>
        /// place defaults to null and logEvent to false, so a call with only a placement key passes
        /// both defaults.
        /// </summary>
        bool IsVideoReady(string placementKey, string place = null, bool logEvent = false);
    }

    public interface IGiftVideoAdsManagerBuilder
    {
        IGiftVideoAdsManager VideoManager();
    }

    public interface IZFRewardVideoManagerDelegate
    {
        void videoDidUpdateStatus(ZFRewardVideoStatus status);
        void videoWillStartPlayingWithPlatform(GiftVideoAdType platform, string placementId, string error);
        void videoDidFinishedWithPlatform(GiftVideoAdType platform, string placementId, bool receivedReward);
    }
}
