/*
 * Picks the rewarded video bridge once, when the type initializes: every platform except the macOS
 * editor gets the Android bridge. This class itself is the editor fallback. Its methods do no
 * native work and return fixed ids, false, or nothing.
 */
using DalbeBex.Android;
using UnityEngine;

namespace DalbeBex
{
    //BURewardedVideoAdBridge管理激励视频广告
    public class BURewardedVideoAdBridge: IBURewardedVideoAdBridge
    {
        public static readonly IBURewardedVideoAdBridge Instance = createInstance();

        internal BURewardedVideoAdBridge() { }

        private static IBURewardedVideoAdBridge createInstance()
        {
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                return new BURewardedVideoAdBridgeAndroid();
            }

            return new BURewardedVideoAdBridge();
        }

        /// <summary>
        /// Returns the same fixed id for every ad, so on the editor all ads share one id.
        /// </summary>
        public virtual int Create(string placementId, BURewardedVideoAd RewardedVideoAd)
        {
            return 123;
        }

        public virtual int Load(int uniqueId, BUAdRequest adRequest)
        {

            return 123;
        }

        public virtual bool IsValid(int uniqueId)
        {
            return false;
        }

        public virtual bool Show(int uniqueId)
        {
            return false;
        }

        public virtual void Release(int uniqueId)
        {
           return;
        }
    }
}
