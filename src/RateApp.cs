/*
 * Static entry point that forwards rating requests to the Android bridge.
 */
using UnityEngine;

public class RateApp {
	public static void RateUs()
	{
		AppRating.RateAndroidApp.RateApp();
	}
}
