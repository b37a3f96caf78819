/*
 * Lists the states of a placement id: idle, requesting, calm-down and disabled.
 */
using UnityEngine;

namespace GiftInterstitialAds{
	public enum InterstitialPlacementIDState {
		Idle,
		Requesting,
		CalmDown,
		Disable
	}

}
