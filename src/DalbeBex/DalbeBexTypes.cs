/*
 * Defines a gender enum, the callback shapes a rewarded-video bridge reports through, and
 * interfaces for starting the ad client and driving the bridge. Create returns an int id, which
 * Load, IsValid, Show and Release then take.
 */
using UnityEngine;

namespace DalbeBex
{
    /// <summary>
    /// Gender
    /// </summary>
    public enum BUGender
    {
        /// <summary>
        /// Unknown is zero, which is the enum's default value.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2,
    }

    public delegate void BURewardedVideoAdBridgeCallback(string placementId);

    public delegate void BURewardedVideoAdBridgeCloseWithRewardVerifyCallback(string placementId, bool rewardVerify);

    public delegate void BURewardedVideoAdBridgeErrorCallback(string placementId, string error);

    public delegate void BURewardedVideoAdBridgeRewardVerifyCallback(string placementId, bool rewardVerify, int rewardAmount, string rewardName);

    public interface IBUAdsClient
    {
        void Initialize( string appId, string appName);
        string GetSdkVersion();
    }

    public interface IBURewardedVideoAdBridge
    {
        int Create(string placementId, BURewardedVideoAd rewardedVideoAd);
        int Load(int uniqueId, BUAdRequest adRequest);
        bool IsValid(int uniqueId);
        bool Show(int uniqueId);
        void Release(int uniqueId);
    }
}
