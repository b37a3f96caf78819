namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The only member is CustomTemplate, so its value is 0, the default.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>    
        /// Corresponds to custom template ads  
        /// </summary>   
        CustomTemplate,  
    }
}
