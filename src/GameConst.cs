/*
 * Holds compile-time constants shared across the game: feature ids and unlock positions, timer
 * intervals, bonus type codes, formula keys, sprite names, speed limits and text separators.
 * Nothing here has state or behaviour, so each value is fixed at build time. Of the code shown,
 * only SPLIT_CHAR_1 is read, by TaskManager when it parses task reward strings.
 */
using Jalsarix;
using UnityEngine;

public class GameConst
{
    public const int firstClaimRewardsAngel = 500;
    public const float Watch_Video_Add_Claim = 0.2f;
    /// <summary>
    /// The string and int forms carry the same value, 99, so a change to one needs the same change
    /// to the other.
    /// </summary>
    public const string ALL_INDUSTRIES = "99";
    public const int ALL_INDUSTRIES_ID = 99;
    public const string ANGELL_INDUSTRIES = "0";

    /// <summary>
    /// Durations in this group are in seconds, e.g. 0.3 gives about three state refreshes a second.
    /// </summary>
    public const float FULL_PROGRESS_TIME = 0.3f;      //progress满后额外的时间              

    public const float PRODUCT_REFRESH_TIME = 0.3f;    //product状态刷新间隔
    public const float PRODUCT_CUT_DOWN_REFRESH = 1.0f;//product倒计时刷新间隔

    public const float MONEY_UPDATE_TIME = 0.1f;       //界面钱 修改间隔
    public const float CHECK_MANY_MONEY_TIME = 0.1f;       //界面钱 修改间隔

    /// <summary>
    /// Each white angel counts 0.02, that is 2 percent.
    /// </summary>
    public const float ANGEL_BONUS_ADD_RATE = 0.02f;    //每1个天使对整体的加成
    /// <summary>
    /// A gold angel's rate is 3.5 times a white one (0.07 / 0.02).
    /// </summary>
    public const float   GOLD_ANGEL_BONUS_ADD_RATE = 0.07f;  //每1个金色天使对整体的加成

    //数字后缀
    public const string EXPAND_MAX = "Max";

    public const string MONEY_DOLLARS = "$";
    //CALL
    public const string FACKBOOK_URL = "https://www.facebook.com/example-game-page/";
    //功能出现的位置，等级达到顺序是 ：天使 > 免费红包 > 小金条 > 老虎机 > 钱转支票 > 加速 > 跳过

    public const int SHOW_ANGEL_POSITION = 10;           //第一次出现天使 小红包 和 天使 功能的位置
    /// <summary>
    /// These positions are plain thresholds: FREE_BONUS and SKIP share 7, and CAREER and
    /// DAILY_CAREER share 2.
    /// </summary>
    public const int SHOW_FREE_BONUS_POSITION = 7;       //第一次出现免费红包的位置
    public const int SHOW_GOLD_GUIDEW_POSITION = 4;      //第一次出现小金条的位置
    public const int SHOW_SLOTS_GUIDEW_POSITION = 8;     //第一次出现老虎机功能的位置
    public const int SHOW_CASH_EXPRESS_POSITION = 6;       //第一次出现钱转支票功能
    public const int SHOW_SPEEDUP_POSITION = 9;       //第一次出现加速功能
    public const int SHOW_SKIP_POSITION = 7;         //第一次出现跳过的位置
    public const int SHOW_CAREER_POSITION = 2;         //第一次出现职场功能的位置
    public const int SHOW_DAILY_CAREER_POSITION = 2;    //第一次出现每日任务的位置

    public const int canBuyItemNumForFreeBonus = 3; //可以购买3个后，免费红包出现
    public const int buyItemForFreeBonusUnder_10 = 5; //小于10级，可以购买5个后，免费红包出现
    public const int loginRewardUnlockProductId = 2; //登录奖励功能开启需在产品解锁2之后

    //功能
    public const int FEATURE_ANGEL = 1;              //天使
    /// <summary>
    /// Feature ids run 1 to 11 with no gaps or repeats, so each id maps to one feature.
    /// </summary>
    public const int FEATURE_SLOT = 2;              //老虎机
    public const int FEATURE_CASHEXPRESS = 3;              //钱转支票
    public const int FEATURE_FREE_BONUS = 4;              //免费红包
    public const int FEATURE_SPEEDUP = 5;              //加速
    public const int FEATURE_SKIP = 6;              //跳过
    public const int FEATURE_CAREER = 7;
    public const int FEATURE_DAILY_CAREER = 8;
    public const int FEATURE_EVENT = 9;
    public const int FEATURE_LOGIN_REWARD = 10;
    public const int FEATURE_GILD = 11;

    /// 生产公式
    public const string MANAGER_AUTO_RUN = "manager_autorun";
    public const string MANAGER_COST = "manager_cost";
    /// <summary>
    /// The key text includes an '&amp;', so any text compared with it must match that character
    /// exactly.
    /// </summary>
    public const string MANAGER_COST_SEC = "manager_cost&sec";
    public const string UPGRADE_PROFIT = "upgrade_profit";
    public const string UPGRADE_EFFECTIVENESS = "upgrade_effectiveness";
    public const string UPGRADE_ANGEL_PROFIT = "upgrade_angel_profit";
    public const string UPGRADE_ANGEL_EFFECTIVENESS = "upgrade_angle_effectiveness";
    public const string UPGRADE_ANGEL_ADD_PRODUCT = "upgrade_angel_add_product";

    /// Bonus类型
    public const int BOOST_TYPE = 1;         //双倍转速 （10s 为单位 * 时间 + 奖励） 
    public const int INSTANT_MONEY_TYPE = 2; //即时转款
    public const int PERMANENT_RATE_BONUS_TYPE = 3;//永久倍率转款
    public const int ANGEL_BONUS_TYPE = 4; //天使转款 (1000s 为单位 * 时间 + 奖励)
    /// <summary>
    /// 86399 seconds is 24 * 3600 - 1, one second short of a full day.
    /// </summary>
    public const int Doubel_Cash_Left_Time = 86399; //现金红包双倍倒计时24h
    /// <summary>
    /// 43200 seconds is 12 * 3600, twelve hours.
    /// </summary>
    public const int SpeedUP_Total_Time = 43200;    //任务加速总时间12h
    public const int SpeedUP_Bonus_Time = 2;        //任务加速倍率2倍

    //钻石消耗来源
    public const string DiamondReason_FREE_SLOT = "free_slot_reward";
    public const string DiamondReason_GOLD_SLOT = "gold_slot_reward";
    public const string DiamondReason_Shop = "diamond_shop";

    //接受健达&谷歌五星好评活动 判断界面出现的条件
    public const string typeStringForRateUsAppear = "5";
    public const int boughtNumberForRateUsAppear = 5;

    //天使替换标记
    public const string Gold_Angel = "Gold Angel";
    public const string White_Angel_Icon = "Home_Angel_Icon";
    public const string Gold_Angel_Icon = "Angel_Gold_Icon";

    //Boost 来源
    public const string MONEY_FLAY_BOOST_REASON = "Show_Boost_Reson";

    /// <summary>
    /// GetDailyTaskRewards splits strings such as "100-0-1" on this character, so reward config
    /// text must use '-' between amounts.
    /// </summary>
    public const char SPLIT_CHAR_1 = '-';
    public const char SPLIT_CHAR_2 = '|';
    public const char SPLIT_CHAR_3 = ';';

    public const float GUIDEVIEW_UPDATE_TIME = 1f;
    //新手引导
    public const string GUIDE_CLICK_LEMON = "click_lemon_"; //点击 柠檬 n次 n为8
    public const int GUIDE_CLICK_LEMON_TIMES = 8;
    public const int GUIDE_POULTRY_FARMING_ID = 103001;
    public const int GUIDE_BUT_COST_LEMONJOICE = 102001;	//购买 柠檬汁 一次
    public const int GUIDE_CASHEXPRESS_ID = 105001;	//第一次解锁 转现金
    public const int GUIDE_DAILY = 106001;	//职场
    public const int GUIDE_MANAGER = 102006;
    /// <summary>
    /// 24 * 14 = 336 hours; the next lines give 168, 24 and 0.5.
    /// </summary>
    public const int FOURTEEN_DAY_HOURS = 24 * 14;	//14天小时数
    public const int SEVEN_DAY_HOURS = 24 * 7;	//7天小时数
    public const int ONE_DAY_HOURS = 24;	//1天小时数
    public const float HALF_HOURS = 0.5f;	//0.5小时小时数

    public const int Diamond_Num_Step_Big = 3000;
    public const int Diamond_Num_Step_Max = 1000;
    public const int Diamond_Num_Step_Mid = 300;

    public const int GUIDE_STEPID_ANGLECLIAM = 107002;
    public const int GUIDE_ANGLE_NUM = 108001;

    public const int TASK_REFRESH_TIME = 60;

    public const string POULTRY_FARMING = "2";
    public const int GUIDE_CASH_EXPRESS_AWARD = 2;//转现金绿色弹层送多少奖励
    public const string TOP_ONE_SPRITE_NAME = "Leaderboard_Icon_1";
    public const string TOP_TWO_SPRITE_NAME = "Leaderboard_Icon_2";
    public const string TOP_THREE_SPRITE_NAME = "Leaderboard_Icon_3";

    public const int MAIN_MAP_ID = 100;
    public const string DEFAULT_SUIT = "suit_default";
    public const string DEFAULT_AVATOR_BG = "Avator_BG_Default";
    public const string DEFAULT_AVATOR = "Avator_Default";

    public const float _MaxSpeedWithAd = 2.0f;		//最高倍速 x2
    /// <summary>
    /// 1.0 / 6.0 is about 0.1667, one twelfth of the ad maximum of 2.0.
    /// </summary>
    public const float _MinSpeedWithAd = 1.0f / 6.0f;	//最低倍速 取值范围 0.5d/3 - 2.0d/3
    public const float _MaxSpeedWithoutAd = 1.6f;		//最高倍速 x1.6
    /// <summary>
    /// 1.0 / 12.0 is about 0.0833, about one nineteenth of the 1.6 maximum.
    /// </summary>
    public const float _MinSpeedWithoutAd = 1.0f / 12.0f;	//最低倍速 取值范围 0.4/3 - 1.6/3
    /// <summary>
    /// 1.6 * 0.54 = 0.864.
    /// </summary>
    public const float _EventMaxSpeedWithoutAd = 1.6f * 0.54F;		//最高倍速 x1.6
    /// <summary>
    /// 2.0 * 0.54 = 1.08.
    /// </summary>
    public const float _EventMaxSpeedWithAd = 2.0f * 0.54F;		//最高倍速 x2

    public const int MAX_MAP_LEVEL = 10;
}
