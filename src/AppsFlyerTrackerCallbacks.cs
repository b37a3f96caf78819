/*
 * Bridges AppsFlyer SDK callbacks into the game and sends attribution data to the server. The
 * object survives scene loads and listens both for AppsFlyerManager's info-updated event and for
 * the Appflyer notification, and both lead to OnAppsFlyerInfoUpdated. When a user ID exists and
 * the manager reports NeedUpdate, that method asks the server to update the user, loading any
 * returned JSON into RemoteDataManager. It also posts the stored AppsFlyer info and clears
 * NeedUpdate once that post succeeds. Conversion data goes to AppsFlyerManager and then to the
 * optional ReceiveConversion delegate, while the other callbacks only pass their text to
 * printCallback.
 */
using LitJson;
using Jalsarix;
using Jalsarix.Network;
using UnityEngine;

/// <summary>
/// Receives the AppsFlyer callbacks and posts the AppsFlyer data to the server.
/// </summary>
public class AppsFlyerTrackerCallbacks: MonoBehaviour {

    /// <summary>
    /// Signature for listeners that want the raw conversion JSON string after AppsFlyerManager has
    /// handled it.
    /// </summary>
    public delegate void ReceiveConversionData(string json);
    public ReceiveConversionData ReceiveConversion;

	private void Start() {
		// Kept alive across scene loads so the SDK handlers and both subscriptions stay in place
		// until OnDestroy undoes them.
		DontDestroyOnLoad(gameObject);
		Debugger.Log("AppsFlyerTrackerCallbacks Use ");
        Singleton<AppsFlyerManager>.Instance.AppflyerInfoUpdated +=
            new OnAppflyerInfoUpdate(OnAppsFlyerInfoUpdated);
        NotificationManager.Instance.RegisterListener((int)NotificationType.Appflyer, UpdateAppsFlyerInfo);
	}

    private void OnDestroy(){
        // A new delegate over the same instance method compares equal to the one added in Start,
        // so this removes that subscription.
        Singleton<AppsFlyerManager>.Instance.AppflyerInfoUpdated -=
            new OnAppflyerInfoUpdate(OnAppsFlyerInfoUpdated);
        NotificationManager.Instance.RemoveListener((int)NotificationType.Appflyer, UpdateAppsFlyerInfo);
    }

    //handler required for AppsFlyer
    public void didReceiveConversionData(string conversionData) {
        printCallback(" AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);

        Singleton<AppsFlyerManager>.Instance.onConversionDataReceived(conversionData);
        // ReceiveConversion is optional, and the null check skips the call when nobody has
        // assigned it.
        if (ReceiveConversion != null)
        {
            ReceiveConversion(conversionData);
        }
    }
    //handler required for AppsFlyer
    public void didReceiveConversionDataWithError(string error) {
        printCallback("AppsFlyerTrackerCallbacks:: got conversion data error = " + error);
    }
    //handler required for AppsFlyer
    public void didFinishValidateReceipt(string validateResult) {
        printCallback("AppsFlyerTrackerCallbacks:: got didFinishValidateReceipt  = " + validateResult); 
    }
    //handler required for AppsFlyer
    public void didFinishValidateReceiptWithError(string error) {
        printCallback("AppsFlyerTrackerCallbacks:: got idFinishValidateReceiptWithError error = " + error);
    }
    //handler required for AppsFlyer
    public void onAppOpenAttribution(string validateResult) {
        printCallback("AppsFlyerTrackerCallbacks:: got onAppOpenAttribution  = " + validateResult);
    }
    //handler required for AppsFlyer
    public void onAppOpenAttributionFailure(string error) {
        printCallback("AppsFlyerTrackerCallbacks:: got onAppOpenAttributionFailure error = " + error);
    }

    public void onInAppBillingSuccess() {
        printCallback("AppsFlyerTrackerCallbacks:: got onInAppBillingSuccess succcess");
	}
	public void onInAppBillingFailure(string error) {
        printCallback("AppsFlyerTrackerCallbacks:: got onInAppBillingFailure error = " + error);
	}

    void printCallback(string str){
    }

    /// <summary>
    /// Lets the notification listener, which is handed a Notification, reuse the same posting path,
    /// and the notification's contents are ignored.
    /// </summary>
    private void UpdateAppsFlyerInfo(Notification notification){
        OnAppsFlyerInfoUpdated();
    }

    private void OnAppsFlyerInfoUpdated(){
        Debugger.Log("post appflyer Data");
        string userID = CommonDataManager.Instance.UserID;
        // Both a non-empty user ID and the NeedUpdate flag are required, or nothing is sent.
        if (!string.IsNullOrEmpty(userID) && AppsFlyerManager.Instance.NeedUpdate)
        {
            Client.UpdateUser(new RequestSuccess<UpdateUserOutput>(output =>
            {
                // A null or empty response body leaves the remote user info untouched.
                if (!string.IsNullOrEmpty(output.output))
                {
                    Debugger.Log("appflyer update user " + output.output);
                    JsonData userInfo = JsonMapper.ToObject(output.output);
                    Singleton<RemoteDataManager>.Instance.InitUserInfo(userInfo);
                }
            }), null);

            Client.PostAppFlyerInfo(userID, JsonMapper.ToObject(CommonDataManager.Instance.AppflyerInfo),
                new RequestSuccess<AppflyerAPOutput>(output =>
                {
                    Debugger.Log("appflyer updated " + output.output);
                    // The flag is cleared only in this success callback, so after a failed post
                    // NeedUpdate stays set and the next update event or notification passes the
                    // guard again.
                    Singleton<AppsFlyerManager>.Instance.NeedUpdate = false;
                }),
                null);
        }
    }
}
