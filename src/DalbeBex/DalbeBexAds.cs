/*
 * Static entry point that apps call to initialize the ad SDK and to load, show and track rewarded
 * videos by placement id. Each load creates a BURewardedVideoAd, points its callbacks at the
 * private static handlers here, and stores it in a map keyed by placement. The handlers update or
 * remove that entry, then forward to the public static delegates that apps assign. Close, load
 * failure and show failure each dispose and remove the ad, so a placement has to be loaded again
 * before it can be shown. The interstitial methods are stubs.
 */
using System.Collections.Generic;

namespace DalbeBex
{
    /// <summary>
    /// Apps subscribe to the public static delegates below. Each handler checks for null before
    /// invoking, so leaving one unassigned is allowed. RewardedVideoAdDidClose receives the
    /// placement plus the RewardVerify flag read just before the ad is disposed.
    /// </summary>
    public class DalbeBexAds
    {
        /// <summary>
        /// Adds the event that is called every time a rewarded video ad is loaded.
        /// </summary>
        public static BURewardedVideoAdBridgeCallback RewardedVideoAdDidLoad;
        /// <summary>
        /// Adds the event for handling rewarded video load failed.
        /// </summary>
        public static BURewardedVideoAdBridgeErrorCallback RewardedVideoAdLoadWithError;
        /// <summary>
        /// Adds the event for handling rewarded video display.
        /// </summary>
        public static BURewardedVideoAdBridgeCallback RewardedVideoAdDidShow;
        /// <summary>
        /// Adds the event for handling rewarded video display failed .
        /// </summary>
        public static BURewardedVideoAdBridgeErrorCallback RewardedVideoAdDidShowWithError;
        /// <summary>
        /// Adds the event that is called every time a rewarded video ad is clicked.
        /// </summary>
        public static BURewardedVideoAdBridgeCallback RewardedVideoAdDidClick;
        /// <summary>
        /// Adds the event that is called every time a rewarded video ad is closed.
        /// </summary>
        public static BURewardedVideoAdBridgeCloseWithRewardVerifyCallback RewardedVideoAdDidClose;
        //BURewardedVideoAd内容播放完成，视频ID
        private static BURewardedVideoAdBridgeCallback RewardedVideoAdComplete_;
        private static BURewardedVideoAdBridgeErrorCallback RewardedVideoAdLoadWithError_;
        private static BURewardedVideoAdBridgeCallback RewardedVideoAdDidShow_;
        private static BURewardedVideoAdBridgeErrorCallback RewardedVideoAdDidShowWithError_;
        private static BURewardedVideoAdBridgeCallback RewardedVideoAdDidClick_;
        private static BURewardedVideoAdBridgeCallback RewardedVideoAdDidClose_;
        private static BURewardedVideoAdBridgeCallback RewardedVideoAdDidLoad_;
        private static BURewardedVideoAdBridgeRewardVerifyCallback RewardedVideoRewardVerify_;



        ///<summary>
        ///通过 placementId 获取该激励视频实例
        ///</summary>
        public static BURewardedVideoAd RewardedVideoAd(string slotId)
        {
            // A null or empty id returns null without touching the map.
            if (string.IsNullOrEmpty(slotId))
            {
                return null;
            }
            BURewardedVideoAd rewardedVideoAd = null;
            // TryGetValue leaves rewardedVideoAd null when the placement was never loaded or its
            // instance was already disposed.
            _rewardedVideoAds.TryGetValue(slotId, out rewardedVideoAd);
            return rewardedVideoAd;
        }
        #region BUADS
        /// <summary>
        /// 初始化广告SDK
        /// </summary>
        /// <param name="appId">应用ID</param>
        /// <param name="appName">应用名称</param>
        public static void Initialize(string appId, string appName)
        {
            // Forwards to BUAdsClientBridge's single client. On a device, that client builds the
            // SDK configuration and calls the native init.
            BUAdsClientBridge.Instance.Initialize(appId, appName);
        }

        /// <summary>
        /// 是否开启log信息（仅在内部开发阶段广告集成时需要用到）
        /// </summary>
        /// <param name="enable">true is enable/false is disable</param>
        public static void EnableVerboseLog(bool enable)
        {
            // Affects only BUDebug output. Direct Unity logs, such as the message written on
            // dispose, are not controlled by it.
            BUDebug.SetDebugEnable(enable);
        }

        /// <summary>
        /// 获取当前广告SDK的版本号
        /// </summary>
        /// <returns>sdk version</returns>
        public static string GetSdkVersion()
        {
            return BUAdsClientBridge.Instance.GetSdkVersion();
        }

        #endregion


        #region 激励视频

        /// <summary>
        /// Holds at most one live ad per placement id. Entries are added on load and removed on
        /// close or on either kind of error.
        /// </summary>
        private static Dictionary<string, BURewardedVideoAd> _rewardedVideoAds = new Dictionary<string, BURewardedVideoAd>();

        public static bool IsRewardedVideoValid(string placementId)
        {
            // ContainsKey runs first, so an unknown placement returns false without asking the
            // bridge. A null id throws from the Dictionary lookup.
            return _rewardedVideoAds.ContainsKey(placementId) && _rewardedVideoAds[placementId].IsValid();
        }

        public static BURewardedVideoAd LoadRewardedVideoAd(string placementId, BUAdRequest adRequest)
        {
            // Null or empty ids are logged and rejected before any ad object is created.
            if (string.IsNullOrEmpty(placementId))
            {
                BUDebug.Log("[LoadRewardedVideoAd] placement id is null");
                return null;
            }
            // The constructor registers the ad with the bridge, so it already has an id before its
            // callbacks are wired and Load is called.
            BURewardedVideoAd rewardedVideoAd = new BURewardedVideoAd(placementId, adRequest);

            rewardedVideoAd.RewardedVideoAdDidLoad = RewardedVideoAdDidLoadCallback;
            rewardedVideoAd.RewardedVideoAdLoadWithError = RewardedVideoAdLoadWithErrorCallback;
            rewardedVideoAd.RewardedVideoAdDidShow = RewardedVideoAdDidShowCallback;
            rewardedVideoAd.RewardedVideoAdDidShowWithError = RewardedVideoAdDidShowWithErrorCallback;
            rewardedVideoAd.RewardedVideoAdDidClick = RewardedVideoAdDidClickCallback;
            rewardedVideoAd.RewardedVideoAdDidClose = RewardedVideoAdDidCloseCallback;
            rewardedVideoAd.RewardedVideoAdComplete = RewardedVideoAdCompleteCallback;
            rewardedVideoAd.RewardedVideoRewardVerify = RewardedVideoRewardVerifyCallback;

            // A second load for the same placement replaces the map entry. The earlier instance is
            // disposed first, so its native handle is released and it raises no more events.
            if (_rewardedVideoAds.ContainsKey(placementId))
            {
                _rewardedVideoAds[placementId].Dispose();
                _rewardedVideoAds[placementId] = rewardedVideoAd;
            }
            else
            {
                _rewardedVideoAds.Add(placementId, rewardedVideoAd);
            }
            // Called after the map is updated, so callbacks for this placement, which the handlers
            // look up by id, find the new instance.
            rewardedVideoAd.Load();
            return rewardedVideoAd;
        }

        public static bool ShowRewardedVideoAd(string placementId)
        {
            // After a close or an error the entry is gone, so this returns false until the
            // placement is loaded again.
            if (_rewardedVideoAds.ContainsKey(placementId))
            {
                return _rewardedVideoAds[placementId].Show();
            }
            else
            {
                DisposeRewardedVideoAd(placementId);
                return false;
            }
        }
        private static void DisposeRewardedVideoAd(string placementId)
        {
            // An unknown id is ignored, so a second call for the same placement does nothing.
            if (_rewardedVideoAds.ContainsKey(placementId))
            {
                _rewardedVideoAds[placementId].Dispose();
                _rewardedVideoAds.Remove(placementId);
            }
        }
        
        private static void RewardedVideoRewardVerifyCallback(string placementId, bool rewardVerify, int rewardAmount, string rewardName)
        {
            // Only logs. The flag reported on close comes from the complete callback, not from
            // this one.
            BUDebug.Log("ad reward verify at " + placementId + ", reward verify : " + rewardVerify 
            + "; reward amount : " + rewardAmount + ", reward name : " + rewardName);
        }

        //BURewardedVideoAd内容播放完成回调，返回BURewardedVideoAd 内容id
        private static void RewardedVideoAdCompleteCallback(string placementId)
        {
            BUDebug.Log("ad compplete at " + placementId);
            // Example: a complete event for "slot1" sets that ad's flag, and a later close for
            // "slot1" then raises RewardedVideoAdDidClose("slot1", true). If no complete event
            // arrived, the close reports false.
            if (_rewardedVideoAds.ContainsKey(placementId))
            {
                _rewardedVideoAds[placementId].RewardVerify = true;
            }
        }
        //BURewardedVideoAd广告关闭回调，返回广告id
        private static void RewardedVideoAdDidCloseCallback(string placementId)
        {
            // The flag is read before disposal because DisposeRewardedVideoAd removes the entry
            // that holds it. This lookup expects the placement to still be in the map.
            bool verify = _rewardedVideoAds[placementId].RewardVerify;
            DisposeRewardedVideoAd(placementId);
            if (RewardedVideoAdDidClose != null)
            {
                RewardedVideoAdDidClose(placementId, verify);
            }
        }
        private static void RewardedVideoAdDidClickCallback(string placementId)
        {
            if (RewardedVideoAdDidClick != null)
            {
                RewardedVideoAdDidClick(placementId);
            }
        }
        private static void RewardedVideoAdDidShowWithErrorCallback(string placementId, string error)
        {
            // The ad is removed before the app is told, so a handler can call LoadRewardedVideoAd
            // for the same placement and get a fresh entry.
            DisposeRewardedVideoAd(placementId);
            if (RewardedVideoAdDidShowWithError != null)
            {
                RewardedVideoAdDidShowWithError(placementId, error);
            }
        }
        private static void RewardedVideoAdDidShowCallback(string placementId)
        {
            if (RewardedVideoAdDidShow != null)
            {
                RewardedVideoAdDidShow(placementId);
            }
        }
        private static void RewardedVideoAdDidLoadCallback(string placementId)
        {
            if (RewardedVideoAdDidLoad != null)
            {
                RewardedVideoAdDidLoad(placementId);
            }
        }
        private static void RewardedVideoAdLoadWithErrorCallback(string placementId, string error)
        {
            // As with a show failure, the ad is removed before the app's handler runs.
            DisposeRewardedVideoAd(placementId);
            if (RewardedVideoAdLoadWithError != null)
            {
                RewardedVideoAdLoadWithError(placementId, error);
            }
        }
        #endregion

        #region 插屏广告
        /// <summary>
        /// Interstitial support is stubbed: this map is never filled, loads return null, validity
        /// is always false, and show and dispose do nothing.
        /// </summary>
        private static Dictionary<string, BUInterstitialAd> _interstitialAds = new Dictionary<string, BUInterstitialAd>();

        public static BUInterstitialAd LoadInterstitialAd(string placementId, BUAdRequest adRequest)
        {
            return null;
        }

        public static void ShowInterstitialAd(string placementId)
        {
        }

        public static bool IsInterstitialAdValid(string placementId)
        {
            return false;
        }


        public static void DisposeInterstitialAd(string placementId)
        {

        }
        #endregion

    }
}
