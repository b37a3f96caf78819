/*
 * Sets up attribution tracking. It makes a scene-persistent receiver object holding the caller's
 * conversion callback, starts the SDK with the id and device id, asks for conversion data to go to
 * that receiver by name, and sets the customer user id.
 */
using UnityEngine;
using Jalsarix;

public class AppsFlyerPlugin
{
    public void Init(string AppsFlyerId, string deviceId, AppsFlyerTrackerCallbacks.ReceiveConversionData conversionData)
    {
        GameObject appsflyerobj = new GameObject("AppsFlyerTrackerCallbacks");
        AppsFlyerTrackerCallbacks callback = appsflyerobj.AddComponent<AppsFlyerTrackerCallbacks>();
        Object.DontDestroyOnLoad(appsflyerobj);
        callback.ReceiveConversion = conversionData;
        AppsFlyer.init(AppsFlyerId);
        AppsFlyer.setAndroidIdData(deviceId);
        // This name matches the GameObject created above.
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
        AppsFlyer.setCustomerUserID(Singleton<CommonDataManager>.Instance.CustomerUserId);
    }
}
