/*
 * Bridges C# rewarded-video ads to a Java ad object on Android through integer handles. Create
 * builds the Java ad for the current activity and placement, attaches load and show listener
 * proxies, and stores everything in a static table under a fresh key. Load, IsValid, Show and
 * Release look the key up and forward to the matching Java method, doing nothing for unknown keys.
 * Show hands its call to the ad's executeOnMainThread.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DalbeBex.Android
{
	class BURewardedVideoAdBridgeAndroid : BURewardedVideoAdBridge
	{
        /// <summary>
        /// Static, so handles are shared by every bridge instance.
        /// </summary>
        static Dictionary<int, BURewardedVideoAdContainer> rewardedVideoAds = new Dictionary<int, BURewardedVideoAdContainer>();
        /// <summary>
        /// Next handle; three Creates return 0, 1 and 2, and releasing 1 still leaves 3 as next, so
        /// keys are never reused.
        /// </summary>
        private static int lastKey = 0;
        
		public BURewardedVideoAdBridgeAndroid()
		{
		}
		
		/// <summary>
		/// Returns null for unknown or released handles; every caller checks for it.
		/// </summary>
		AndroidJavaObject rewardedVideoAdForUniqueId(int uniqueId)
		{
			BURewardedVideoAdContainer rewardedVideoAd = null;
			var found = rewardedVideoAds.TryGetValue(uniqueId, out rewardedVideoAd);
			if (found)
			{
				return rewardedVideoAd.bridgedRewardedVideoAd;
			}
			else
			{
				return null;
			}
		}
		
		BURewardedVideoAdContainer rewardedVideoAdContainerForUniqueId(int uniqueId)
		{
			BURewardedVideoAdContainer rewardedVideoAd = null;
			var found = rewardedVideoAds.TryGetValue(uniqueId, out rewardedVideoAd);
			if (found)
			{
				return rewardedVideoAd;
			}
			else
			{
				return null;
			}
		}
		
		string getStringForuniqueId(int uniqueId, string method)
		{
			AndroidJavaObject rewardedVideoAd = rewardedVideoAdForUniqueId(uniqueId);
			if (rewardedVideoAd != null)
			{
				return rewardedVideoAd.Call<string>(method);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Two Java calls: the named method returns an image object, then its getUrl; null if
		/// either the ad or the image is missing.
		/// </summary>
		string getImageURLForuniqueId(int uniqueId, string method)
		{
			AndroidJavaObject rewardedVideoAd = rewardedVideoAdForUniqueId(uniqueId);
			if (rewardedVideoAd != null)
			{
				AndroidJavaObject image = rewardedVideoAd.Call<AndroidJavaObject>(method);
				if (image != null)
				{
					return image.Call<String>("getUrl");
				}
			}
			return null;
		}
		
		public override int Create(string placementId, BURewardedVideoAd rewardedVideoAd)
		{
			AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject applicationContext = currentActivity.Call<AndroidJavaObject>("getApplicationContext");

			AndroidJavaObject bridgedRewardedVideoAd = new AndroidJavaObject("com.adsbridge.dalbebex.BURewardedVideoAd", currentActivity, placementId);
			// The container below holds these proxies alongside the Java ad.
			BURewardedVideoAdLoadBridgeListenerProxy bridgedLoadListener = new BURewardedVideoAdLoadBridgeListenerProxy(rewardedVideoAd, bridgedRewardedVideoAd);
			bridgedRewardedVideoAd.Call("setAdLoadListener", bridgedLoadListener);
			BURewardedVideoAdShowBridgeListenerProxy bridgedShowListener = new BURewardedVideoAdShowBridgeListenerProxy(rewardedVideoAd, bridgedRewardedVideoAd);
			bridgedRewardedVideoAd.Call("setAdShowListener", bridgedShowListener);
			
			BURewardedVideoAdContainer rewardedVideoAdContainer = new BURewardedVideoAdContainer(rewardedVideoAd);
			rewardedVideoAdContainer.bridgedRewardedVideoAd = bridgedRewardedVideoAd;
			rewardedVideoAdContainer.loadListenerProxy = bridgedLoadListener;
			rewardedVideoAdContainer.showListenerProxy = bridgedShowListener;
			// Read before the increment, so the first handle is 0.
			int key = lastKey;
			rewardedVideoAds.Add(key, rewardedVideoAdContainer);
			lastKey++;
			return key;
		}
		
		
		public override int Load(int uniqueId, BUAdRequest adRequest)
		{
			AndroidJavaObject rewardedVideoAd = rewardedVideoAdForUniqueId(uniqueId);
			if (rewardedVideoAd != null)
			{
				rewardedVideoAd.Call("loadAd");
			}
			// Returns the same handle whether or not the ad was found.
			return uniqueId;
		}
		
		public override bool IsValid (int uniqueId)
		{
			AndroidJavaObject rewardedVideoAd = rewardedVideoAdForUniqueId(uniqueId);
			if (rewardedVideoAd != null)
			{
				return rewardedVideoAd.Call<bool>("isAdLoaded");
			}
			return false;
		}

		public override bool Show(int uniqueId)
		{
			BURewardedVideoAdContainer rewardedVideoAdContainer = rewardedVideoAdContainerForUniqueId(uniqueId);
			// Fetched here so the lambda captures the Java object rather than looking it up later.
			AndroidJavaObject rewardedVideoAd = rewardedVideoAdForUniqueId(uniqueId);
			// Unknown or released ids show nothing.
			if (rewardedVideoAdContainer == null)
			{
				return false;
			}
			// True means the call was handed to executeOnMainThread, not that the ad was shown.
			rewardedVideoAdContainer.rewardedVideoAd.executeOnMainThread(() =>
			{
				if (rewardedVideoAd != null)
				{
					rewardedVideoAd.Call("show");
				}
			});
			return true;
		}
		
		public override void Release(int uniqueId)
		{
			AndroidJavaObject rewardedVideoAd = rewardedVideoAdForUniqueId(uniqueId);
			if (rewardedVideoAd != null)
			{
				rewardedVideoAd.Call("destroy");
			}
			// Runs even when the handle was unknown; Dictionary.Remove on a missing key does
			// nothing.
			rewardedVideoAds.Remove(uniqueId);
		}
	}
}
