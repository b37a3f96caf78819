/*
 * Enumerates ad formats, ad platforms, ad SDK events and monetization events, each with implicit
 * values from zero. The member names are lowercase, and ToString returns them exactly as written.
 */
namespace XiEventSystem
{
    public enum XiAdFormatNameEnum
    {
        native,
        video,
        interstitials,
    }

    public enum XiEventAdPlatformEnum
    {
        fb_an ,
        admob ,
        vungle,
        applovin,
        adcolony,
        youappi,
        tapjoy,
        mopub,
        altamob,
        duapp,
        yeahmobi,
        weinisi,
        unity,
        chartboost,
        appnext,
        fyber,
        ironsource,
        mobvista,
        trialpay,
        promotion,
        dalbebex,
        /// <summary>
        /// Its value is 21, the number of platforms listed before it.
        /// </summary>
        count,
    }

    public enum XiEventAdSDKInternalEventEnum
    {
        launch,
        request,
        fill,
        fill_failed,
        impression,
        click,
        mediation_request,
        mediation_fill,
        ready,
        not_ready,
        try_play,
        will_play,
        close,
    }

    public enum XiMonetizationEventEnum
    {
        ad_imp,
        ad_click,
        video_imp,
        interstitial_imp,
        iap,
        subscription,
    }
}
