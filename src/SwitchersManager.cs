/*
 * Exposes feature switches read from a FunctionOption, which Init parses from the JSON config held
 * by CommonDataManager; before that, or when the JSON is empty, the default-constructed option
 * answers. Most properties pass one option field through, the count-off and skip-30-min switches
 * can wait for an install age, and pure-ad mode combines options, payment history and install age,
 * caching its answer.
 */
using Jalsarix;
using Jalsarix.MyUtility;
using UnityEngine;
using LitJson;

public class SwitchersManager : Singleton<SwitchersManager>
{
    private const long START_PURE_AD_MODE_TIME = 1518529640L;

    private FunctionOption option;

    private bool hasUserPayMoney;
    private bool shouldShowPureAdModel;
    private bool shouldCrazyModel;

    private bool hasCheckedAdModel;

    public SwitchersManager()
    {
        // Pay and pure-ad flags are copied once here, so changes made to them elsewhere later are
        // not seen by this instance.
        if(option == null)
        {
            option = new FunctionOption();
            hasUserPayMoney = Jalsarix.Singleton<CommonDataManager>.Instance.HasUserEverPayMoney;
            shouldShowPureAdModel = Jalsarix.Singleton<CommonDataManager>.Instance.ShouldShowPureAdMode;
        }
    }

	public void Init()
    {
        string functionOptionsJson = Jalsarix.Singleton<CommonDataManager>.Instance.FunctionOptionConfig;
        if (! string.IsNullOrEmpty(functionOptionsJson)) {
            option = JsonMapper.ToObject<FunctionOption>(functionOptionsJson);
            // Copies the parsed xmas_ui_enable switch into CommonDataManager.
            Jalsarix.Singleton<CommonDataManager>.Instance.XmasUIEnable = option.xmas_ui_enable;
        }
    }

    public bool CanMapLevelApply()
    {
        return true;
    }

    public bool ShouldShowSpeedUP
    {
        get
        {
            return option.speed_up;
        }
    }
    public bool ShouldShowCountoff{
        get{
            if (!option.count_off)
            {
                return false;
            }
            // With the delay enabled the switch turns on only once seconds since FirstInstallTime
            // strictly exceed DayToSeconds of the configured day count.
            if (option.start_show_free_bottom_prop) {
                return TimeUtils.GetCurrentUTSeconds () - 
                    Jalsarix.Singleton<CommonDataManager>.Instance.FirstInstallTime 
                    > TimeUtils.DayToSeconds(option.start_show_free_bottom_prop_time);
            }
            // Reached only when count_off is true, so this returns true.
            return option.count_off;
        }
    }

    public bool ShouldShowTurntable
    {
        get
        {
            return option.turntable;
        }
    }

    public bool ShouldShowSkip30Min{
        get{
            if (!option.skip_30_min )
            {
                return false;
            }
            if (option.start_show_free_bottom_prop) {
                return TimeUtils.GetCurrentUTSeconds () - 
                                   Jalsarix.Singleton<CommonDataManager>.Instance.FirstInstallTime 
                                       > TimeUtils.DayToSeconds(option.start_show_free_bottom_prop_time);
            }
            return option.skip_30_min;
        }
    }

    public bool ShouldShowGoldTurntable
    {
        get
        {
            return option.gold_turntable;
        }
    }

    public bool ShouldShowRewardRateUs
    {
        get
        {
            return option.rate_us_reward;
        }
    }

    public bool PureAdMode
    {
        get
        {
			// Map levels never use pure-ad mode, and the short-circuit skips the cached check
			// below for them.
			return !LevelManager.Instance.IsMapLevel && ShouldStartPureAdModel();
        }
    }

    public bool UnlockActivityEnable{
        get
        {
            return option.unlock_activity_enable;
        }
    }

    public bool EventEnable{
        get
        {
            return option.event_enable;
        }
    }

    public bool ShopExtraTipEnable{
        get{
            return option.shop_extra_tip_enable;
        }
    }
    
    /// <summary>
    /// 每日直接显示购买界面的次数
    /// </summary>
    /// <value>The direct show buy times.</value>
    public int DirectShowBuyTimes
    {
        get
        {
            return option.daily_direct_show_buy_times;
        }
    }

    /// <summary>
    /// 开始直接显示购买界面的天数
    /// </summary>
    /// <value>The start direct show buy day.</value>
    public int StartDirectShowBuyDay
    {
        get
        {
            return option.start_direct_show_buy_day;
        }
    }

    public int freebonusMode {
        get {
            return option.freebonus_mode;
        }
    }

    public bool InterstiteAdEnable{
        get{
            return option.interstite_ad_enable;
        }
    }

    public int LoginRewardStrategy{
        get{
            return option.login_reward_strategy;
        }
    }

    public bool UseOldSpecialOfferStyle{
        get{
            return option.use_old_special_offer_style;
        }
    }

    private bool ShouldStartPureAdModel()
    {
        // After one full evaluation the cached flag is returned, so a false result holds for this
        // instance's lifetime even as days pass.
        if (hasCheckedAdModel)
        {
            return shouldShowPureAdModel;
        }

        // A flag already stored in CommonDataManager wins without marking the check done.
        if (shouldShowPureAdModel)
        {
            return true;
        }
        hasCheckedAdModel = true;
        // Whole days since install by integer division; 200000 seconds gives 2.
        long passDay = (TimeUtils.GetCurrentUTSeconds() 
                        - Jalsarix.Singleton<CommonDataManager>.Instance.FirstInstallTime) / 60 / 60/ 24;

        // Any payment blocks the mode, which also needs the day threshold and the
        // start_pure_ad_model switch.
        bool start = !hasUserPayMoney
            && passDay >= option.start_pure_ad_model_time
            && option.start_pure_ad_model;

        // Stores the switch-on in CommonDataManager and caches it here, so the next call returns
        // true through the first check.
        if(!Jalsarix.Singleton<CommonDataManager>.Instance.ShouldShowPureAdMode && start)
        {
            Jalsarix.Singleton<CommonDataManager>.Instance.ShouldShowPureAdMode = true;
            shouldShowPureAdModel = true;
        }
        return start;
    }
}
