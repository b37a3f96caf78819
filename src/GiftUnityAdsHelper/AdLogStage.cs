namespace GiftUnityAdsHelper
{
    /// <summary>
    /// Log stage for ads flow
    /// </summary>
    public enum AdLogStage
    {
        /// <summary>
        /// Willing to send request
        /// </summary>
        WillRequest = 0,

        /// <summary>
        /// Sent request
        /// </summary>
        DidRequest = 1,

        /// <summary>
        /// Success to load ad
        /// </summary>
        LoadOK = 2,

        /// <summary>
        /// Failed to load ad
        /// </summary>
        LoadFailed = 3,

        /// <summary>
        /// Success to play ad
        /// </summary>
        PlayOK = 4,

        /// <summary>
        /// Faild to play ad
        /// </summary>
        PlayFailed = 5,

        /// <summary>
        /// Impression to ad
        /// </summary>
        Impression = 6,

        /// <summary>
        /// User clicked on ad
        /// </summary>
        Click = 7,

        /// <summary>
        /// Close ad
        /// </summary>
        Close = 8,

        /// <summary>
        /// Debug mode
        /// </summary>
        DEBUG = 9
    }
}
