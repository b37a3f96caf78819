/*
 * Callers register status observers, set single impression, click and dismiss handlers, and start
 * the manager with a config model. They then check readiness or show an interstitial by placement
 * key. The delegates below carry platform, placement key and placement id. The fill-failure logger
 * adds an error code and message, and the generic logger takes an event name with two key/value
 * pairs.
 */
using UnityEngine;
using System;

namespace GiftInterstitialAds{
	public interface IGiftInterstitialManager 
	{
		// The observer set
		void AddInterstitialStatusUpdatingObserver(GiftInterstitialStatusDidUpdateHandler handler);
		void RemoveInterstitialStatusUpdatingObserver(GiftInterstitialStatusDidUpdateHandler handler);
		void SetInterstitialDidImpressionHandler(GiftInterstitialDidImpressionHandler handler);
		void SetInterstitialDidClickHandler(GiftInterstitialDidClickHandler handler);
		void SetInterstitialDidDismissHandler(GiftInterstitialDidDismissHandler handler);
        void StartWithConfigure(GiftInterstitialConfigModel config);
		// Action
		void ShowInterstitial(string place, string placementKey);

		// Use
		bool IsInterstitialReady(string placementKey);

	}

	/// <summary>
	/// isReady gives the readiness for the same placement key that IsInterstitialReady takes.
	/// </summary>
	public delegate void GiftInterstitialStatusDidUpdateHandler(string placementKey, bool isReady);

    public delegate void GiftInterstitialDidImpressionHandler(string platform, string placementKey, string placementId);
    public delegate void GiftInterstitialDidClickHandler(string platform, string placementKey, string placementId);
	public delegate void GiftInterstitialDidDismissHandler(string platform, string placementKey, string placementId);

	public delegate void GiftInterstitialAdRequestXiEventLogger(string platform, string placementKey, string placementId);
	public delegate void GiftInterstitialAdFillOKXiEventLogger(string platform, string placementKey, string placementId);
	public delegate void GiftInterstitialAdFillFailXiEventLogger(string platform, string placementKey, string placementId, string errorcode, string errormsg);
	public delegate void GiftInterstitialAdImpressionXiEventLogger(string platform, string placementKey, string placementId);
	public delegate void GiftInterstitialAdClickXiEventLogger(string platform, string placementKey, string placementId);
	public delegate void GiftInterstitialAdsEventLogger(string eventname, string key1, string value1, string key2, string value2);

}
