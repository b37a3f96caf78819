/*
 * Defines a Ready/Loading status enum and delegates for status, impression, click and dismiss.
 * Unlike the Gift handlers, these delegates carry no placement key.
 */
using UnityEngine;

namespace GiftInterstitialAds{
	public delegate void InterstitialManager_DidUpdateStatus(SSInterstitialAdsStatus status );

	public delegate void InterstitialManager_DidImpression (string platform, string placementId);
	public delegate void InterstitialManager_DidClick(string platform, string placementId);
	public delegate void InterstitialManager_DidDismiss(string platform, string placementId);

	public enum SSInterstitialAdsStatus{
		Ready,
		Loading
	}

}
