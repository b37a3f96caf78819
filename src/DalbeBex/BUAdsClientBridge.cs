/*
 * Exposes one static IBUAdsClient, built when the type initializes: createInstance starts the
 * main-thread handler and returns the Android client. This class's own Initialize does nothing,
 * and its GetSdkVersion returns a fixed string.
 */
using DalbeBex.Android;

namespace DalbeBex
{
    // A wrapper for platform specific implementations //
    public class BUAdsClientBridge : IBUAdsClient
    {
        public static readonly IBUAdsClient Instance = createInstance();
        internal BUAdsClientBridge() { }

        private static IBUAdsClient createInstance()
        {
            BUMonoSingleton<BUAdsMainThredHandler>.Instance.Activate();
            return new BUAdsClientBridgeAndroid();
        }

        /// <summary>
        /// 初始化 sdk
        /// </summary>
        public void Initialize(string appId, string appName)
        {
        }

        public string GetSdkVersion()
        {
            return "editor version";
        }
    }
}
