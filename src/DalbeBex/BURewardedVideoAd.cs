/*
 * Represents one rewarded video placement on the C# side and forwards its work to the shared
 * BURewardedVideoAdBridge. The constructor registers the ad with the bridge and keeps the id it
 * gets back; Load, Show, IsValid and disposal all pass that id to the bridge. Event handlers are
 * stored through properties with public setters and internal getters, so callers can assign them
 * while only code in this assembly reads them. Disposal, whether called directly or run by the
 * finalizer, releases the id in the bridge and writes a Unity log line.
 */
using System;
using UnityEngine;

namespace DalbeBex
{
    //只有 Android 和 iOS 平台可以调用此类的实例方法    
    public class BURewardedVideoAd : IDisposable
    {
         /// <summary>
         /// Id handed out by the bridge's Create. It stays 0 when the constructor skips
         /// registration on the macOS editor.
         /// </summary>
         private int uniqueId;

        /// <summary>
        /// Activates the rewardVerify
        /// </summary>
        /// 
        public bool RewardVerify = false;
        /// <summary>
        /// 播放激励视频的广告位id
        /// </summary>
        public string  PlacementId { get; private set; }

        /// <summary>
        /// Request passed to the bridge on every Load. It is stored as given, with no null check.
        /// </summary>
        private readonly BUAdRequest _adRequest;

        /// <summary>
        /// These handlers are filled through the public properties further down. RewardVerify above
        /// is set to true by DalbeBexAds when playback completes, and read there when the ad
        /// closes.
        /// </summary>
        internal BURewardedVideoAdBridgeCallback _rewardedVideoAdDidLoad;
        internal BURewardedVideoAdBridgeCallback _rewardedVideoAdWillLogImpression;
        internal BURewardedVideoAdBridgeErrorCallback _rewardedVideoAdLoadWithError;
        internal BURewardedVideoAdBridgeCallback _rewardedVideoAdDidShow;
        internal BURewardedVideoAdBridgeErrorCallback _rewardedVideoAdDidShowWithError;
        internal BURewardedVideoAdBridgeCallback _rewardedVideoAdDidClick;
        internal BURewardedVideoAdBridgeCallback _rewardedVideoAdDidClose;
        internal BURewardedVideoAdBridgeCallback _rewardedVideoAdComplete;
        internal BURewardedVideoAdBridgeRewardVerifyCallback _rewardedVideoRewardVerify;
        internal BURewardedVideoAdBridgeCallback _rewardedVideoAdActivityDestroyed;


          public BURewardedVideoAd(string placementId, BUAdRequest adRequest)
        {
            this.PlacementId = placementId;
            _adRequest = adRequest;

            // On the macOS editor, registration is skipped and the bridge is the fallback that
            // does no native work. Later calls therefore pass id 0 and get that fallback's fixed
            // results.
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                this.uniqueId = BURewardedVideoAdBridge.Instance.Create(placementId, this);
            }
        }

        public bool Show()
        {
            return BURewardedVideoAdBridge.Instance.Show(this.uniqueId);
        }

        /// <summary>
        /// 请求新广告
        /// </summary>
        public void Load()
        {
            BURewardedVideoAdBridge.Instance.Load(this.uniqueId, _adRequest);
        }

        public bool IsValid()
        {
            return BURewardedVideoAdBridge.Instance.IsValid(this.uniqueId);
        }


        ~BURewardedVideoAd() { Dispose(true); }

        /// <summary>
        /// Posts the action to the main-thread handler, so it runs during a Unity Update instead of
        /// on the caller's thread.
        /// </summary>
        internal void executeOnMainThread(Action action)
        {
            BUMonoSingleton<BUAdsMainThredHandler>.Instance.Enqueue(action);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // The release happens here first; SuppressFinalize then stops the finalizer from
            // releasing the same id a second time.
            Dispose(false);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool fromFinalizer)
        { 
                BURewardedVideoAdBridge.Instance.Release(this.uniqueId);
                UnityEngine.Debug.Log("RewardedVideo Ad Disposed.");
            
        }

        /// <summary>
        /// DalbeBexAds.LoadRewardedVideoAd assigns its own static handler here. The internal getter
        /// lets code in this assembly read the handler back.
        /// </summary>
        public BURewardedVideoAdBridgeCallback RewardedVideoAdDidLoad
        { 
             internal get 
             {
                 return _rewardedVideoAdDidLoad;
             } 
            set
            {
                _rewardedVideoAdDidLoad = value;
            } 
        }
        public BURewardedVideoAdBridgeErrorCallback RewardedVideoAdLoadWithError
        { 
             internal get 
             {
                 return _rewardedVideoAdLoadWithError;
             } 
            set
            {
                _rewardedVideoAdLoadWithError = value;
            } 
        }
        public BURewardedVideoAdBridgeCallback RewardedVideoAdDidShow
        { 
             internal get 
             {
                 return _rewardedVideoAdDidShow;
             } 
            set
            {
                _rewardedVideoAdDidShow = value;
            } 
        }
        public BURewardedVideoAdBridgeErrorCallback RewardedVideoAdDidShowWithError
        { 
             internal get 
             {
                 return _rewardedVideoAdDidShowWithError;
             } 
            set
            {
                _rewardedVideoAdDidShowWithError = value;
            } 
        }
        public BURewardedVideoAdBridgeCallback RewardedVideoAdWillLogImpression
        { 
             internal get 
             {
                 return _rewardedVideoAdWillLogImpression;
             } 
            set
            {
                _rewardedVideoAdWillLogImpression = value;
            } 
        }
        public BURewardedVideoAdBridgeCallback RewardedVideoAdDidClick
        { 
             internal get 
             {
                 return _rewardedVideoAdDidClick;
             } 
            set
            {
                _rewardedVideoAdDidClick = value;
            } 
        }
         
        public BURewardedVideoAdBridgeCallback RewardedVideoAdDidClose
        { 
             internal get 
             {
                 return _rewardedVideoAdDidClose;
             } 
            set
            {
                _rewardedVideoAdDidClose = value;
            } 
        }
        public BURewardedVideoAdBridgeCallback RewardedVideoAdComplete
        { 
             internal get 
             {
                 return _rewardedVideoAdComplete;
             } 
            set
            {
                _rewardedVideoAdComplete = value;
            } 
        }
        /// <summary>
        /// Receives the placement, whether the reward was verified, the reward amount and the
        /// reward name, matching the handler in DalbeBexAds.
        /// </summary>
        public BURewardedVideoAdBridgeRewardVerifyCallback RewardedVideoRewardVerify
        { 
             internal get 
             {
                 return _rewardedVideoRewardVerify;
             } 
            set
            {
                _rewardedVideoRewardVerify = value;
            } 
        }
        /// <summary>
        /// Like RewardedVideoAdWillLogImpression, this is not among the handlers that
        /// DalbeBexAds.LoadRewardedVideoAd assigns, so it is set only when a caller assigns it
        /// directly.
        /// </summary>
        public BURewardedVideoAdBridgeCallback RewardedVideoAdActivityDestroyed
        { 
             internal get 
             {
                 return _rewardedVideoAdActivityDestroyed;
             } 
            set
            {
                _rewardedVideoAdActivityDestroyed = value;
            } 
        }
    }
}
