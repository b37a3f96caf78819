/*
 * Declares device and account lookups plus a fetch started by StartFetch. The fetch reports its
 * outcome through a GiftDeviceFetchResult callback that receives one success flag.
 */
using System;

namespace Jalsarix.Network
{
    public delegate void GiftDeviceFetchResult (bool success);

    public interface IDeviceCommonInfo
    {
        void StartFetch(GiftDeviceFetchResult resultHanlder);
        string CountryCode();
        int TimeZone();
        string DeviceId();
        string LocalizedModel();
        string DeviceModel();
        string OSTypeVersion();
        bool IsDeviceOutOfControl();
        string Platform();
        string NewtworkConfig();
        string Carrier();
        string DeviceSavedUserName();
        void DeleteUserFromDevice();
        string Token(string body);
    }
}
