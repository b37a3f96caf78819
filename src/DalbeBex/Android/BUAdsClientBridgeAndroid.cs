/*
 * Drives the native Android ad SDK from C# through Unity's JNI wrappers. Initialize fills an SDK
 * configuration builder with the app id, app name, Unity's debug-build flag and the network types
 * allowed for direct downloads, builds the configuration, and passes it to the bridge client's
 * init. GetSdkVersion asks the SDK's ad manager for its version string. BUAndroidUtils holds, as
 * plain strings, the Java class names these calls look up, plus a helper that turns a C# int array
 * into a Java String array.
 */
using System;
using System.Linq;
using UnityEngine;

namespace DalbeBex.Android 
{
    public class BUAdsClientBridgeAndroid : IBUAdsClient
    {
        public void Initialize(string appId, string appName)
        {
            AndroidJavaObject TTAdConfigBuilder = new AndroidJavaObject(BUAndroidUtils.AdConfigBuilderClassName);
            // The value each builder call returns is dropped, so the setup relies on every call
            // changing this one builder object in place before build reads it.
            TTAdConfigBuilder.Call<AndroidJavaObject>("appId", appId);//穿山甲媒体平台上申请的媒体ID
            TTAdConfigBuilder.Call<AndroidJavaObject>("appName", appName);//非必须参数
            TTAdConfigBuilder.Call<AndroidJavaObject>("debug", UnityEngine.Debug.isDebugBuild);
            AndroidJavaClass TTAdConstant = new AndroidJavaClass("com.bytedance.sdk.openadsdk.TTAdConstant");

            // The int array holding the Java static constant is wrapped in an object array so that
            // it reaches the Java method as its one argument.
            TTAdConfigBuilder.Call<AndroidJavaObject>("directDownloadNetworkType", new object[] { new int[] { TTAdConstant.GetStatic<int>("NETWORK_STATE_WIFI") } });
            AndroidJavaObject config = TTAdConfigBuilder.Call<AndroidJavaObject>("build");

            AndroidJavaClass UnityPlayerClass = new AndroidJavaClass(BUAndroidUtils.UnityActivityClassName);
            AndroidJavaObject UnityActivity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject mContext = UnityActivity.Call<AndroidJavaObject>("getApplicationContext");

            AndroidJavaObject sdk = new AndroidJavaObject(BUAndroidUtils.TTADSdkClassName);
            sdk.Call("init", config);
        }

        public string GetSdkVersion()
        {
             AndroidJavaClass TTMadSdkClass = new AndroidJavaClass("com.bytedance.sdk.openadsdk.TTAdSdk");
            AndroidJavaObject TTMadSdkManager = TTMadSdkClass.CallStatic<AndroidJavaObject>("getAdManager");
            return TTMadSdkManager.CallStatic<string>("getSDKVersion");
        }
    }


    public class BUAndroidUtils
    {
        public const string UnityActivityClassName = "com.unity3d.player.UnityPlayer";
        public const string AdConfigBuilderClassName = "com.bytedance.sdk.openadsdk.TTAdConfig$Builder";
        public const string TTADSdkClassName = "com.adsbridge.dalbebex.DalbeBexAdsClient";
        public const string InterstitialClassName = "";
        public const string RewardVideoClassName = "com.adsbridge.dalbebex.BURewardedVideoAd";

        public const string UnityRewardVideoAdLoadListenerClassName = "com.bytedance.sdk.openadsdk.TTAdNative$RewardVideoAdListener";
        public const string UnityRewardVideoAdShowListenerClassName = "com.bytedance.sdk.openadsdk.TTRewardVideoAd$RewardAdInteractionListener";

        //ADS UTILTY

        public static AndroidJavaObject javaArrayFromCS(int[] values)
        {
            // Uses java.lang.reflect.Array to make a Java String array of the same length and
            // fills it slot by slot with each int's decimal text, so {3, 12} becomes ["3", "12"].
            AndroidJavaClass arrayClass = new AndroidJavaClass("java.lang.reflect.Array");
            string temp = "java.lang.String";
            AndroidJavaObject arrayObject =  arrayClass.CallStatic<AndroidJavaObject>("newInstance", new AndroidJavaClass(temp), values.Count<int>());

            for (int i = 0; i < values.Count<int>(); ++i)
            {
                arrayClass.CallStatic("set", arrayObject, i, new AndroidJavaObject(temp, values[i].ToString()));
            }

            return arrayObject;
        }
    }
}
