/*
 * Sends the user to rate the app, with one path for Android and one for iOS. RateAndroidApp builds
 * a Java bridge object when the class is first initialised and calls one of its static methods.
 * Rate is a MonoBehaviour whose two public methods log the click and hand off to RateIOSApp.
 * RateIOSApp calls native functions linked into the player: RateInApp first asks whether in-app
 * rating is available, while RateOutApp passes the app id straight through.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using Jalsarix;
namespace AppRating
{
    public sealed class RateAndroidApp
    {
        private static string androidDeviceInfoBridgeClassName = "com.jalsarix.unity.DeviceInfoBridge";
        /// <summary>
        /// Static initialiser, so the Java object is created the first time the class is touched.
        /// That happens before RateApp runs.
        /// </summary>
        private static AndroidJavaObject _javaObject = new AndroidJavaObject(androidDeviceInfoBridgeClassName);

        public static void RateApp()
        {
            // CallStatic calls a static Java method on the object's class, so the instance is only
            // a handle to that class.
            _javaObject.CallStatic("goToGooglePlayStore");
        }
    }

    public class Rate : MonoBehaviour
    {

        void Start()
        {

        }

        void Update()
        {

        }
        public void RateInApp()
        {
            Debugger.Log("click RateInApp");
            RateIOSApp.RateInApp();
        }

        public void RateOutApp()
        {
            Debugger.Log("click RateOutApp");
            RateIOSApp.RateOutApp("YOUR_APP_STORE_ID");
        }     
    }


    public class RateIOSApp
    {
        #region External

        /// <summary>
        /// "__Internal" binds these to functions linked into the player binary itself rather than
        /// to a separate library.
        /// </summary>
        [DllImport("__Internal")]
        private static extern bool _canRateInApp();

        [DllImport("__Internal")]
        private static extern void _rateInApp();

        [DllImport("__Internal")]
        private static extern void _rateOutApp(string appId);

        #endregion

        public static bool CanRateInApp()
        {
            return _canRateInApp();
        }

        public static void RateInApp()
        {
            // If the native check fails, the request is only logged and nothing is shown.
            if (CanRateInApp())
            {
                _rateInApp();
            }
            else
            {
                Debugger.Log("can not rate in app");
            }
        }

        public static void RateOutApp(string iosAppId)
        {
            _rateOutApp(iosAppId);
        }
    }
}
