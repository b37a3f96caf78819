// Stand-in for Google Mobile Ads' AdRequest and the ad loader's event arguments named by
// src/GoogleMobileAds/Common/IAdLoaderClient.cs; no ad is ever loaded here.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}
}
