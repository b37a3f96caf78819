using Jalsarix;
using Jalsarix.Network;
using UnityEngine;

/// <summary>
/// Keeps the conversion data AppsFlyer reports (as JSON text in CommonDataManager.AppflyerInfo) and flags
/// it for posting to the server; AppsFlyerTrackerCallbacks posts it and clears the flag.
/// </summary>
public class AppsFlyerManager : Singleton<AppsFlyerManager>
{
	public event OnAppflyerInfoUpdate AppflyerInfoUpdated;

	/// <summary>Saved, so data not yet posted when the game closes is posted after a later start.</summary>
	public bool NeedUpdate
	{
		get { return PlayerPrefs.GetInt("AppflyerNeedUpdate", 0) == 1; }
		set { PlayerPrefs.SetInt("AppflyerNeedUpdate", value ? 1 : 0); }
	}

	/// <summary>The SDK reports the conversion data on every start; only changed data needs posting again.</summary>
	public void onConversionDataReceived(string conversionData)
	{
		if (conversionData != CommonDataManager.Instance.AppflyerInfo)
		{
			CommonDataManager.Instance.AppflyerInfo = conversionData;
			NeedUpdate = true;
		}
		if (AppflyerInfoUpdated != null)
		{
			AppflyerInfoUpdated();
		}
	}
}
