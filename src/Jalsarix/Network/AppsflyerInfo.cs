namespace Jalsarix.Network
{
    /// <summary>
    /// A struct, so each assignment copies it and edits to a copy are not shared.
    /// </summary>
    public struct AppsFlyerConversionInfo
    {
        public string UserCategory;//what category of a user ( media source, campaign, country code, languages…etc. )
        public string AFChannel; //af_channel property for Facebook smart campaign (Type N)
        public string AFSiteId; // SITE ID for Facebook channels (Types L, S
        public string CampaignID; //more detailed on the exact creative
        public string Campaign; //which campaign name of this UA campaign.
        public string MediaSource;
        /// <summary>
        /// Held as text, not a bool, so callers compare strings.
        /// </summary>
        public string IsFirstLaunch;
    }

    /// <summary>
    /// Carries no data; handlers read the info themselves.
    /// </summary>
    public delegate void OnAppflyerInfoUpdate();
}
