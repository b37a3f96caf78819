/*
 * Declares a pause-state delegate, a string event observer delegate, and the callbacks platforms
 * report a reward video's lifecycle through. These cover request, load, load failure, will-start,
 * impression, close with a reward flag, and click, each tagged with GiftVideoAdType and a
 * placement id.
 */
using GiftVideoAds;

namespace GiftUnityAdsPlatform
{
    public delegate void ApplicationPauseHandler(bool pauseStatus);

    public delegate void ApplovinEventObserver(string ev);

    public interface IZFRewardVideoManager
    {
        void videoDidRequest(GiftVideoAdType platform, string placementId);
        void videoLoaded(GiftVideoAdType platform, string placementId);
        void videoDidLoadFailed(GiftVideoAdType platform, string placementId, string error);
        void videoWillStart(GiftVideoAdType platform, string placementId, string error);
        void videoDidImpression(GiftVideoAdType platform, string placementId);
        void videoClosedWithReward(GiftVideoAdType platform, string placementId, bool receivedReward);
        void videoDidClick(GiftVideoAdType platform, string placementId);
    }
}
