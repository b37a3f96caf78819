// Stand-in for the ByteDance (DalbeBex) ad SDK's Android side of the rewarded video: the container and the
// two listener proxies the bridge (src/DalbeBex/Android) uses, and the Java ad class itself played on the
// device stand-in. A loaded ad is ready at once; a shown ad plays to its end at once and grants the reward.
using System.Runtime.CompilerServices;
using UnityEngine;

namespace DalbeBex.Android
{
	internal class BURewardedVideoAdContainer
	{
		public readonly BURewardedVideoAd rewardedVideoAd;
		public AndroidJavaObject bridgedRewardedVideoAd;
		public BURewardedVideoAdLoadBridgeListenerProxy loadListenerProxy;
		public BURewardedVideoAdShowBridgeListenerProxy showListenerProxy;

		public BURewardedVideoAdContainer(BURewardedVideoAd rewardedVideoAd)
		{
			this.rewardedVideoAd = rewardedVideoAd;
		}
	}

	/// <summary>Receives the Java load listener's calls and raises the ad's callbacks on the main thread.</summary>
	internal class BURewardedVideoAdLoadBridgeListenerProxy : AndroidJavaProxy
	{
		private readonly BURewardedVideoAd rewardedVideoAd;

		public BURewardedVideoAdLoadBridgeListenerProxy(BURewardedVideoAd rewardedVideoAd, AndroidJavaObject bridgedRewardedVideoAd)
			: base(BUAndroidUtils.UnityRewardVideoAdLoadListenerClassName)
		{
			this.rewardedVideoAd = rewardedVideoAd;
		}

		void onRewardVideoAdLoad(AndroidJavaObject ad)
		{
			rewardedVideoAd.executeOnMainThread(() => rewardedVideoAd.RewardedVideoAdDidLoad?.Invoke(rewardedVideoAd.PlacementId));
		}
	}

	/// <summary>Receives the Java show listener's calls and raises the ad's callbacks on the main thread.</summary>
	internal class BURewardedVideoAdShowBridgeListenerProxy : AndroidJavaProxy
	{
		private readonly BURewardedVideoAd rewardedVideoAd;

		public BURewardedVideoAdShowBridgeListenerProxy(BURewardedVideoAd rewardedVideoAd, AndroidJavaObject bridgedRewardedVideoAd)
			: base(BUAndroidUtils.UnityRewardVideoAdShowListenerClassName)
		{
			this.rewardedVideoAd = rewardedVideoAd;
		}

		void onAdShow() => Raise(rewardedVideoAd.RewardedVideoAdDidShow);

		void onVideoComplete() => Raise(rewardedVideoAd.RewardedVideoAdComplete);

		void onAdClose() => Raise(rewardedVideoAd.RewardedVideoAdDidClose);

		void onRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
		{
			BURewardedVideoAdBridgeRewardVerifyCallback callback = rewardedVideoAd.RewardedVideoRewardVerify;
			rewardedVideoAd.executeOnMainThread(() => callback?.Invoke(rewardedVideoAd.PlacementId, rewardVerify, rewardAmount, rewardName));
		}

		private void Raise(BURewardedVideoAdBridgeCallback callback)
		{
			rewardedVideoAd.executeOnMainThread(() => callback?.Invoke(rewardedVideoAd.PlacementId));
		}
	}

	/// <summary>The Java class com.adsbridge.dalbebex.BURewardedVideoAd as the device stand-in plays it.</summary>
	internal class BURewardedVideoAdJava
	{
		private AndroidJavaProxy loadListener;
		private AndroidJavaProxy showListener;
		private bool loaded;

		[ModuleInitializer]
		internal static void Register()
		{
			AndroidJavaObject.Peers[BUAndroidUtils.RewardVideoClassName] = args => new BURewardedVideoAdJava();
		}

		public void setAdLoadListener(AndroidJavaProxy listener) => loadListener = listener;

		public void setAdShowListener(AndroidJavaProxy listener) => showListener = listener;

		public void loadAd()
		{
			loaded = true;
			loadListener?.Invoke("onRewardVideoAdLoad", new object[] { null });
		}

		public bool isAdLoaded() => loaded;

		public void show()
		{
			loaded = false;
			showListener?.Invoke("onAdShow", new object[0]);
			showListener?.Invoke("onVideoComplete", new object[0]);
			showListener?.Invoke("onRewardVerify", new object[] { true, 1, "reward" });
			showListener?.Invoke("onAdClose", new object[0]);
		}

		public void destroy() => loaded = false;
	}
}
