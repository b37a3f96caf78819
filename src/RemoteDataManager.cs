/// <summary>
/// remote data manager.
/// 用来解析远程配置文件
/// </summary>

using UnityEngine;
using Jalsarix;
using LitJson;
using Jalsarix.Network;
using System.Collections.Generic;
using System.Linq;
using System;
using DataBase.SaveModel;

/// <summary>
/// Turns the remote config payload into models other managers read, and copies many raw JSON
/// sections into CommonDataManager so later sessions can start from them before a new payload
/// arrives. Properties set from the payload stay null until FromJson finds their key.
/// </summary>
public class RemoteDataManager : Singleton<RemoteDataManager>
{
    /// <summary>
    /// Server-side flags; the public IsLadyUser and IsMoneyUser also return true when the matching
    /// DebugManager flag is on.
    /// </summary>
    bool isLadyUser;
    bool isMoneyUser;

    const string REMOTE_CONFIG = "remote_config";
    const string UI_CONFIG = "ui_params_config";
    /// <summary>
    /// InitUserInfo compares this with the user model's ut field by exact string match.
    /// </summary>
    const string MONEY_USER = "m"; //money 
    const string IAP_CONFIG = "iap_config";
    const string MISC_CONFIG = "misc_config";
    const string SWITCH_CONFIG = "switchers_config";
    const string BONUS_CONFIG = "bonus_config";
    const string ADS_DISPLAY_CONFIG = "ads_display_config";
    const string VIDEO_CONFIG = "video_config";
    const string INTERSTITIAL_CONFIG = "interstitial_ads_config";


    #region Properties

    public IAPConfig mIapConfig { get; private set; }
    public BottomPropModel[] BottomProps { get; private set; }
    public BottomPropConfigModel BottomPropsConfig { get; private set; }
    /// <summary>
    /// These pass through to mIapConfig and return null until an iap_config section has been
    /// parsed.
    /// </summary>
    public DiamondPurchaseItem[] DiamondPurchaseItems { get { return mIapConfig == null ? null : mIapConfig.DiamondPurchaseItems; } }
    public LimitOfferPurchaseItem[] mLimitedProducts { get { return mIapConfig == null ? null : mIapConfig.mLimitedProducts; } }
    public FestivalOffer[] FestivalProducts { get { return mIapConfig == null ? null : mIapConfig.FestivalOffer; } }
    public PurchaseItem[] mDialProducts { get { return mIapConfig == null ? null : mIapConfig.mDialProducts; } }
    public PurchaseItem[] mWearProducts { get { return mIapConfig == null ? null : mIapConfig.mWearProducts; } }
    public DailyOffer[] mDailyOffer { get { return mIapConfig == null ? null : mIapConfig.mDailyOffer; } }

    public SlotsModel[] mFreeTurnTable { get; private set; }
    public SlotsModel[] mMoneyTurnTable { get; private set; }
    public FreeBonusModel[] mFreeBonus { get; private set; }
    public FunctionOption mFunctionOption { get; private set; }
    public List<UnlockMapOption> mUnlockMapCostOption { get; private set; }
    public List<PropViewModel> PropViewList { get; private set; }
    public CashExpressModel CashExpressModel { get; private set; }
    public List<string> HighVideoPlacementIds { get; private set; }
    private ExplorerConfig _explorerConfig;
    /// <summary>
    /// Built on first read and then cached. It parses CommonDataManager.ExploreConfig, which
    /// FromJson fills from bonus_config, or uses fixed defaults when that string is empty. A value
    /// stored after the first read is not picked up by this instance.
    /// </summary>
    public ExplorerConfig ExplorerConfig {
        get {
            if (null != _explorerConfig)
                return _explorerConfig;
            string exploreJson = CommonDataManager.Instance.ExploreConfig;
            if (string.IsNullOrEmpty(exploreJson))
                _explorerConfig = new ExplorerConfig { 
                    enable = true, 
                    next_chance_in_seconds = 86400, 
                    reward_money_in_hours = .5, 
                    game_playing_time_in_seconds = 20, 
                    reward_gold = 3 
                };
            else
                _explorerConfig = JsonMapper.ToObject<ExplorerConfig>(exploreJson);
            return _explorerConfig;
        }
    }
    public string FreeBonusConfigSingleStr { get; private set; }
    public string FreeBonusConfigMultStr { get; private set; }
    public string FreeBonusConfigFlyStr { get; private set; }
    public string AdsDisplayConfigStr { get; private set; }
    #endregion

    /// <summary>
    /// Restores the last saved function_option so switches have a value before any payload is
    /// parsed; with nothing saved, a default FunctionOption is used.
    /// </summary>
    public RemoteDataManager()
    {
        string functionStr = CommonDataManager.Instance.FunctionOptionConfig;
        if (string.IsNullOrEmpty(functionStr))
        {
            this.mFunctionOption = new FunctionOption();
        }
        else
        {
            this.mFunctionOption = JsonMapper.ToObject<FunctionOption>(functionStr);
        }
    }
    /// <summary>
    /// parse the raw config file
    /// </summary>
    public void FromJson(string fromJson)
    {
        Debugger.Log("RemoteConfig: " + fromJson);

        // Sections are applied one by one in this order. An exception in any of them skips the
        // later sections, InitUserInfo and FreeBonusManager.Init, while changes already made stay
        // in place.
        try
        {
            JsonData payload = JsonMapper.ToObject(fromJson);
            JsonData remd = payload[REMOTE_CONFIG];

            // misc_config only sets the flags present in it; a missing isLady_user keeps the
            // earlier value.
            if (remd.ContainsKey(MISC_CONFIG))
            {
                if (remd[MISC_CONFIG].ContainsKey("isLady_user"))
                {
                    isLadyUser = (bool)remd[MISC_CONFIG]["isLady_user"];
                }
                if (remd[MISC_CONFIG].ContainsKey("high_video_placement_ids"))
                {
                    JsonData ids = remd[MISC_CONFIG]["high_video_placement_ids"];
                    // The ids arrive as one comma-separated string, e.g. "p1,p2" becomes ["p1",
                    // "p2"]; spaces are not trimmed.
                    string[] idSplit = ids.ToString().Split(',');
                    HighVideoPlacementIds = idSplit.ToList();
                }
            }
            if (remd.ContainsKey(ADS_DISPLAY_CONFIG))
            {
                // Kept as raw JSON text; this class does not parse it.
                AdsDisplayConfigStr = remd[ADS_DISPLAY_CONFIG].ToJson();
            }
            if (remd.ContainsKey(IAP_CONFIG))
            {
                JsonData iapProRemd = remd[IAP_CONFIG];
                this.mIapConfig = new IAPConfig(iapProRemd.ToJson());

                // Sent after mIapConfig is replaced, so listeners reading DiamondPurchaseItems and
                // the other IAP properties get the new arrays.
                NotificationManager.Instance.SendNotification(NotificationID.UPDATE_IAP_UI, iapProRemd.ToJson());

                if (iapProRemd.ContainsKey("show_daily_offer_limitation"))
                    CommonDataManager.Instance.ShowDailyBuyLimitationStr = iapProRemd["show_daily_offer_limitation"].ToJson();
            }
            if (remd.ContainsKey(BONUS_CONFIG))
            {
                LitJson.JsonData bonusRemd = remd[BONUS_CONFIG];
                // 解析explorer配置项
                if (bonusRemd.ContainsKey("explorer_config"))
                {
                    // Only stored here; the ExplorerConfig property parses it.
                    CommonDataManager.Instance.ExploreConfig = bonusRemd["explorer_config"].ToJson();
                }
                if (bonusRemd.ContainsKey("bottom_props_new_r1"))
                {
                    string bottomProps = bonusRemd["bottom_props_new_r1"].ToJson();
                    BottomPropModel[] bottompropsArr = JsonMapper.ToObject<BottomPropModel[]>(bottomProps);
                    // The parsed array goes to the group helper before it is published in
                    // BottomProps, and the BottomPropsManager list is rebuilt only after that
                    // assignment.
                    Singleton<Logic.Group.GroupCategroyHelper>.Instance.ApplyHomeBottomPropsForGroup(bottompropsArr);
                    BottomProps = bottompropsArr;
                    Singleton<InstanceManager>.Instance.BottomPropsManager.GetBottomPropsList();
                }

                if (bonusRemd.ContainsKey("free_turntable"))
                {
                    string freeturn = bonusRemd["free_turntable"].ToJson();
                    // SlotsManager copies this array in its constructor, so a SlotsManager created
                    // before this line falls back to its CSV lists.
                    mFreeTurnTable = JsonMapper.ToObject<SlotsModel[]>(freeturn);
                }
                if (bonusRemd.ContainsKey("money_turntable"))
                {
                    string moneyturn = bonusRemd["money_turntable"].ToJson();
                    mMoneyTurnTable = JsonMapper.ToObject<SlotsModel[]>(moneyturn);
                }
                if (bonusRemd.ContainsKey("money_turntable_days"))
                {
                    // Stored for SlotsManager, which reads show_days from it and uses 4 when it is
                    // empty.
                    CommonDataManager.Instance.MoneyTurnDaysRemoteConfig = bonusRemd["money_turntable_days"].ToJson();
                }
                if (bonusRemd.ContainsKey("cash_express"))
                {
                    string cashexpress = bonusRemd["cash_express"].ToJson();
                    // Kept both parsed, for this session, and as raw text for later reads from
                    // CommonDataManager.
                    this.CashExpressModel = JsonMapper.ToObject<CashExpressModel>(cashexpress);
                    CommonDataManager.Instance.CashExpressRemoteConfig = cashexpress;
                }
                if (bonusRemd.ContainsKey("free_bonus"))
                {
                    string freebonus = bonusRemd["free_bonus"].ToJson();
                    mFreeBonus = JsonMapper.ToObject<FreeBonusModel[]>(freebonus);
                }
                if (bonusRemd.ContainsKey("free_bonus_new"))
                {
                    CommonDataManager.Instance.FreeBonusNew = bonusRemd["free_bonus_new"].ToJson();
                }
                if (bonusRemd.ContainsKey("free_bonus_config"))
                {
                    // The free-bonus config strings are kept as raw JSON for other code to parse.
                    FreeBonusConfigMultStr = bonusRemd["free_bonus_config"].ToJson();
                }
                if (bonusRemd.ContainsKey("singel_free_bonus_config"))
                {
                    FreeBonusConfigSingleStr = bonusRemd["singel_free_bonus_config"].ToJson();
                }
                
                if (bonusRemd.ContainsKey("prop_buy"))
                {
                    // ShopManager reads this list when no numerical category is active, and falls
                    // back to the PropConfig copy saved next when the list is null.
                    this.PropViewList = JsonMapper.ToObject<List<PropViewModel>>(bonusRemd["prop_buy"].ToJson());
                    CommonDataManager.Instance.PropConfig = bonusRemd["prop_buy"].ToJson();
                }
                if (bonusRemd.ContainsKey("bottom_props_ad"))
                {
                    JsonData bottomPropsRemd = bonusRemd["bottom_props_ad"];
                    CommonDataManager.Instance.BottomPropConfig = bottomPropsRemd.ToJson();
                    // Parsed back from the value just stored; InitBottomPropConfig then runs once
                    // BottomPropsConfig holds the new model.
                    BottomPropsConfig = JsonMapper.ToObject<BottomPropConfigModel>(CommonDataManager.Instance.BottomPropConfig);
                    Singleton<InstanceManager>.Instance.BottomPropsManager.InitBottomPropConfig();
                }
                if (bonusRemd.ContainsKey("fly_free_bonus"))
                {
                    FreeBonusConfigFlyStr = bonusRemd["fly_free_bonus"].ToJson();
                }
            }
            if (remd.ContainsKey(SWITCH_CONFIG))
            {
                JsonData switchRemd = remd[SWITCH_CONFIG];
                if (switchRemd.ContainsKey("function_option"))
                {
                    string functionStr = switchRemd["function_option"].ToJson();
                    // Saved first so the constructor restores the same option on the next start,
                    // then parsed and followed by SwitchersManager.Init.
                    CommonDataManager.Instance.FunctionOptionConfig = functionStr;
                    this.mFunctionOption = JsonMapper.ToObject<FunctionOption>(functionStr);
                    Debugger.Log("functionStr: " + functionStr);
                    Singleton<SwitchersManager>.Instance.Init();
                }
                if (switchRemd.ContainsKey("unlock_map_cost"))
                {
                    string unlockMapCost = switchRemd["unlock_map_cost"].ToJson();
                    CommonDataManager.Instance.UnlockMapCost = unlockMapCost;
                    // GetUnlockMapCost searches this list.
                    this.mUnlockMapCostOption = JsonMapper.ToObject<List<UnlockMapOption>>(unlockMapCost);
                }
                if (switchRemd.ContainsKey("ad_free_control"))
                {
                    // Without this key, adFreeControl keeps its last value, which is true at
                    // start.
                    this.adFreeControl = (bool)switchRemd["ad_free_control"];
                }
            }
            if(remd.ContainsKey(VIDEO_CONFIG))
            {
                CommonDataManager.Instance.VideoConfig = remd[VIDEO_CONFIG].ToJson();
            }
            if(remd.ContainsKey(INTERSTITIAL_CONFIG))
            {
                CommonDataManager.Instance.InterstitlalConfig = remd[INTERSTITIAL_CONFIG].ToJson();
            }
            // User info comes from the top-level user key of the payload, not from remote_config.
            InitUserInfo(payload);
            MonoSingleton<FreeBonusManager>.Instance.Init();
        }
        catch (Exception e)
        {
            Debugger.LogError(e.ToString());
        }
        // Outside the try, so this notification goes out whether parsing succeeded or not.
        NotificationManager.Instance.SendNotification(NotificationID.FIREBASE_INITED);
    }

    /// <summary>
    /// Copies the country, the id and, when non-empty, the user name into CommonDataManager;
    /// UserModel is set even when the parsed model is null. When FromJson calls it, any exception
    /// here is caught and logged there.
    /// </summary>
    public void InitUserInfo(JsonData jsonData)
    {
        if (jsonData.ContainsKey("user"))
        {
            JalsarixUserModel userModel = JsonMapper.ToObject<JalsarixUserModel>(jsonData["user"].ToJson());
            UserModel = userModel;
            if (userModel != null)
            {
                CommonDataManager.Instance.UserCountry = userModel.country_code;
                CommonDataManager.Instance.UserID = userModel.user_id;
                if (!string.IsNullOrEmpty(userModel.user_name))
                {
                    CommonDataManager.Instance.UserName = userModel.user_name;
                }
                // Calls PostLocalGroup with the user id when the server has no group, or one that
                // differs from LocalUserGroup, e.g. server "A" and local "B".
                if (string.IsNullOrEmpty(userModel.custom_group) || userModel.custom_group != CommonDataManager.Instance.LocalUserGroup)
                {
                    Client.PostLocalGroup(CommonDataManager.Instance.UserID, null, null);
                }
                // Only an exact "m" in ut marks a money user; any other value, including a
                // different case, clears the flag set by an earlier payload.
                isMoneyUser = userModel.ut.Equals(MONEY_USER);
            }
        }
    }

    #region parse privacy raw data

    public string PrivacyConfig { get { return privacyStr; } }
    #endregion

    #region parse user info raw data

    public JalsarixUserModel UserModel { get; private set; }
    public bool IsMoneyUser { get { return isMoneyUser || Singleton<DebugManager>.Instance.IsTestMoneyUser; } }
    public bool IsLadyUser { get { return isLadyUser || Singleton<DebugManager>.Instance.IsLadyUser; } }
    #endregion

    #region parse app switch raw data

    bool adFreeControl = true;
    /// <summary>
    /// True only for a user who is not a money user while the ad_free_control switch is on; a money
    /// user always gets false.
    /// </summary>
    public bool AdFreeControl { get { return !RemoteDataManager.Instance.IsMoneyUser && adFreeControl; } }

    string privacyStr = string.Empty;
    #endregion

    /// <summary>
    /// Gets the unlock map cost.
    /// </summary>
    /// <returns>The unlock map cost.</returns>
    public UnlockMapOption GetUnlockMapCost(int mapid)
    {
        // Returns the first entry whose map_id equals mapid, skipping null entries; a null or
        // empty list, or no match, gives null.
        if (null != mUnlockMapCostOption && mUnlockMapCostOption.Count > 0)
        {
            for (int i = 0; i < mUnlockMapCostOption.Count; i++)
            {
                if (mUnlockMapCostOption[i] != null && mUnlockMapCostOption[i].map_id == mapid)
                {
                    return mUnlockMapCostOption[i];
                }
            }
        }
        return null;
    }

    bool _hasLoadUserInfo = true;
    public bool HasLoadUserInfo { get { return _hasLoadUserInfo; } private set { _hasLoadUserInfo = value; } }

    public void LoadRemoteUserInfo()
    {
        // Uses the user id that InitUserInfo stored; success and failure both go to the handlers
        // below.
        Client.SyncUserInfo(CommonDataManager.Instance.UserID,
            new RequestSuccess<UserInfoOutput>(OnLoadUserInfoSuccess),
            new RequestFail(OnLoadUserInfoFail));
    }

    public void UploadRateStatus(bool hasRate)
    {
        // The server receives the flag as 1 or 0.
        Client.UpdateUserRateUs(CommonDataManager.Instance.UserID, hasRate ? 1 : 0);
    }

    void OnLoadUserInfoSuccess(UserInfoOutput output)
    {
        ParseJson(output.output);
        // Set only after ParseJson returns, so a throw in ParseJson leaves the flag as it was.
        HasLoadUserInfo = true;
        // The server knows the user now, so attribution data waiting to be posted can go.
        NotificationManager.Instance.SendNotification(NotificationType.Appflyer);
    }

    void OnLoadUserInfoFail(NetworkError error)
    {
        // Failure also sets the flag, so it tells that the request finished, not that it
        // succeeded.
        HasLoadUserInfo = true;
    }

    const string RATE_STATUS = "rate_us";
    //record whether has logined facebook, true / false
    const string HAS_LOGIN_FACEBOOK = "login_facebook";

    public void UploadLoginFaceBookStatus(bool hasLogin)
    {
        // The reply is not used.
        Client.UpdateUserHasFacebookLogin(CommonDataManager.Instance.UserID, hasLogin ? 1 : 0,
            delegate(UploadPersonalInfoOupt output)
            {
            });
    }

    public void EveryDayCheckIn()
    {
        // The daily slot flags and the login reward update only run when the check-in request
        // succeeds.
        Client.CheckIn(CommonDataManager.Instance.UserID, delegate(CheckInOutput output)
            {
                // 每日签到相关
                Singleton<SlotsManager>.Instance.ResetDailyData();
                Singleton<LoginRewardManager>.Instance.CheckInSucc();
            });
    }

    /// <summary>
    /// 解析远程Json
    /// </summary>
    /// <param name="json"></param>
    void ParseJson(string json)
    {
        // Only rate_us is read: a value above zero, e.g. 1, sets HasRateUs, zero or below clears
        // it, and a missing key leaves the stored value alone.
        JsonData data = JsonMapper.ToObject(json);

        // 评价结果
        if (data.ContainsKey(RATE_STATUS))
        {
            int hasRateUs = (int)data[RATE_STATUS];
            CommonDataManager.Instance.HasRateUs = hasRateUs > 0;
        }
    }
}
