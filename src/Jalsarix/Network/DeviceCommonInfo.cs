using UnityEngine;

namespace Jalsarix.Network
{
    /// <summary>
    /// The interface for requsting device common info.
    /// <example>
    /// The example shows how GiftDeviceCommonInfoFetcher used.
    /// <code>
    /// using UnityEngine;
    /// using System.Collections;
    /// using System.Collections.Generic;
    /// public class GiftDeviceExample : MonoBehaviour {
    ///		void Awake()
    /// 	{
    ///			GiftDeviceCommonInfoFetcher.StartFetch(FetchResult)
    ///	   	}
    ///
    ///		void FetchResult(bool success)
    ///		{
    ///			if(success)
    ///			{
    ///				Debug.Log("CountryCode:"+ GiftDeviceCommonInfoFetcher.CountryCode());
    ///			}
    ///		}
    /// }
    /// </code>
    /// </example>
    /// </summary>
    public class GiftDeviceCommonInfoFetcher
    {
        private static IDeviceCommonInfo commonInfo;

        static GiftDeviceCommonInfoFetcher()
        {
#if UNITY_EDITOR
            commonInfo = new DeviceCommonInfoUnityEditor();
#elif UNITY_ANDROID
            commonInfo = new DeviceCommonInfoAndroid();
#elif UNITY_IPHONE
            commonInfo = new DeviceCommonInfoiOS();
#else
            // Any other player (this machine's) is taken as the Android device the store calls go to.
            commonInfo = new DeviceCommonInfoAndroid();
#endif
        }
        /// <summary>
        /// Start the fetch request, it will wait networking.
        /// </summary>
        /// <param name="resultHanlder">GiftDeviceFetchResult</param>
        public static void StartFetch(GiftDeviceFetchResult resultHanlder)
        {
            commonInfo.StartFetch(resultHanlder);
        }

        public static string CountryCode()
        {
            return commonInfo.CountryCode();
        }
        public static int TimeZone()
        {
            return commonInfo.TimeZone();
        }
        public static string DeviceId()
        {
            return commonInfo.DeviceId();
        }
        public static string LocalizedModel()
        {
            return commonInfo.LocalizedModel();
        }
        public static string DeviceModel()
        {
            return commonInfo.DeviceModel();
        }
        public static string OSTypeVersion()
        {
            return commonInfo.OSTypeVersion();
        }
        public static bool IsDeviceOutOfControl()
        {
            return commonInfo.IsDeviceOutOfControl();
        }
        public static string Platform()
        {
            return commonInfo.Platform();
        }
        public static string NewtworkConfig()
        {
            return commonInfo.NewtworkConfig();
        }
        public static string Carrier()
        {
            return commonInfo.Carrier();
        }
        public static string DeviceSavedUserName()
        {
            return commonInfo.DeviceSavedUserName();
        }

        public static void DeleteUserFromDevice()
        {
            commonInfo.DeleteUserFromDevice();
        }
        public static string Token(string body)
        {
            return commonInfo.Token(body);
        }
    }

    [System.Serializable]
    public class DeviceCommonInfoAndroid : IDeviceCommonInfo
    {
        private static string androidDeviceInfoBridgeClassName = "com.jalsarix.unity.DeviceInfoBridge";

        private static AndroidJavaObject _javaObject = new AndroidJavaObject(androidDeviceInfoBridgeClassName);

        public string advertiseId;

        public DeviceCommonInfoAndroid ()
		{
		}

        public void StartFetch(GiftDeviceFetchResult resultHanlder)
        {
            if (resultHanlder != null)
            {
                resultHanlder(true);
            }
        }

        public string CountryCode()
        {
            return _javaObject.Call<string>("CountryCode");
        }

        public int TimeZone()
        {
            return _javaObject.Call<int>("TimeZone");
        }

        public string DeviceId()
        {
            return _javaObject.Call<string>("DeviceId");
        }

        public string AdvertiseId()
        {
            return advertiseId;
        }

        public string LocalizedModel()
        {
            return _javaObject.Call<string>("LocalizedModel");
        }

        public string DeviceModel()
        {
            return _javaObject.Call<string>("DeviceModel");
        }

        public string OSTypeVersion()
        {
            return _javaObject.Call<string>("OSTypeVersion");
        }

        public bool IsDeviceOutOfControl()
        {
            return _javaObject.Call<bool>("isRooted");
       }

        public string Platform()
        {
            return "Android";
        }

        public string NewtworkConfig()
        {
            return _javaObject.Call<string>("NetworkConfig");
        }

        public string Carrier()
        {
            return _javaObject.Call<string>("Carrier");
        }
        public string DeviceSavedUserName()
        {
            return _javaObject.Call<string>("DeviceSavedUserName");
        }

        public void DeleteUserFromDevice()
        {
        }
        public string Token(string body)
        {
            return _javaObject.Call<string>("Token", body);
        }
    }
}

namespace Jalsarix.Network
{
    using System.Runtime.InteropServices;
    /// <summary>
    /// The bridge class to Objective-C Davice Info API.
    /// </summary>
    public class DeviceCommonInfoiOS : IDeviceCommonInfo
    {

        [DllImport("__Internal")]
        private static extern string country_code();

        [DllImport("__Internal")]
        private static extern int current_timezone();

        [DllImport("__Internal")]
        private static extern string device_id();
       
        [DllImport("__Internal")]
        private static extern string advertise_id();

        [DllImport("__Internal")]
        private static extern string localizedModel();

        [DllImport("__Internal")]
        private static extern string device_model();

        [DllImport("__Internal")]
        private static extern string os_TypeVersion();

        [DllImport("__Internal")]
        private static extern string needWuPower();

        [DllImport("__Internal")]
        private static extern string platform();

        [DllImport("__Internal")]
        private static extern string network_config();

        [DllImport("__Internal")]
        private static extern string carrier();

        [DllImport("__Internal")]
        private static extern string device_saved_user_name();

        [DllImport("__Internal")]
        private static extern void delete_user_info_from_device();


        public void StartFetch(GiftDeviceFetchResult resultHanlder)
        {
            if (resultHanlder != null)
            {
                resultHanlder(true);
            }
        }

        public string CountryCode()
        {
            return country_code();
        }

        public int TimeZone()
        {
            return current_timezone();
        }

        public string DeviceId()
        {
            return device_id();
        }

        public string AdvertiseId()
        {
            return advertise_id();
        }

        public string LocalizedModel()
        {
            return localizedModel();
        }

        public string DeviceModel()
        {
            return device_model();
        }

        public string OSTypeVersion()
        {
            return os_TypeVersion();
        }

        public bool IsDeviceOutOfControl()
        {
            return needWuPower() == "YES" ? true : false;
        }

        public string Platform()
        {
            return platform();
        }

        public string NewtworkConfig()
        {
            return network_config();
        }

        public string Carrier()
        {
            return carrier();
        }
        public string DeviceSavedUserName()
        {
            return device_saved_user_name();
        }
        public void DeleteUserFromDevice()
        {
            delete_user_info_from_device();
        }

        public string Token(string body)
        {
            return string.Empty;
        }

    }
}

namespace Jalsarix.Network
{
    public class DeviceCommonInfoUnityEditor : IDeviceCommonInfo
    {
        public DeviceCommonInfoUnityEditor ()
		{
		}

        public void StartFetch(GiftDeviceFetchResult resultHanlder)
        {
            if (resultHanlder != null)
            {
                resultHanlder(true);
            }
        }

        public string CountryCode()
        {
            return "US";
        }

        public int TimeZone()
        {
            return 8;
        }

        public string DeviceId()
        {
            return "66422e162ccf33353a7648c5057d2d9f";
        }

        public string AdvertiseId()
        {
			return "36618c934a61dd9901cd9599607cd9a1";
        }

        public string LocalizedModel()
        {
            return "iPhone";
        }

        public string DeviceModel()
        {
            return "Black001";
        }

        public string OSTypeVersion()
        {
            return "11.2";
        }

        public bool IsDeviceOutOfControl()
        {
            return false;
        }

        public string Platform()
        {
            return "iOS";
        }

        public string NewtworkConfig()
        {
            return "Without_NetHelper";
        }

        public string Carrier()
        {
            return null;
        }

        public string DeviceSavedUserName()
        {
            return "b4af5a9573c7sdfss215sdfcom.puzzle.game";
        }

        public void DeleteUserFromDevice()
        {
        }

        public string Token(string body)
        {
            return string.Empty;
        }

    }
}
