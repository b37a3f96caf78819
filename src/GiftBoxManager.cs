using System.Collections.Generic;
using Jalsarix;
using UnityEngine;

/// <summary>
/// The gift boxes of the challenge window (CSV/gift_box_config): the time boxes open one after
/// another once their wait is over, the achievement boxes once enough achievement points (from task
/// rewards) are collected. Both rows start over each UTC day; past the last box of a row its view
/// model is null. The state is shared by every map and saved under its own keys.
/// </summary>
public class GiftBoxManager
{
    private const string DAY_KEY = "GiftBoxDay";
    private const string TIME_INDEX_KEY = "TimeGiftBoxIndex";
    private const string TIME_OPEN_KEY = "TimeGiftBoxOpenTime";
    private const string ACHIEVEMENT_INDEX_KEY = "AchievementGiftBoxIndex";
    private const string ACHIEVEMENT_POINT_KEY = "AchievementPoint";
    private const long DAY_SECONDS = 86400;
    private const uint NOTIFY_ACHIEVEMENT_POINT_ADDED = 127u;

    private int day;
    private int timeIndex;
    private long timeOpenValue;
    private int achievementIndex;

    public int AchievementPoint { get; private set; }

    public GiftBoxManager()
    {
        day = PlayerPrefs.GetInt(DAY_KEY, 0);
        timeIndex = PlayerPrefs.GetInt(TIME_INDEX_KEY, 0);
        timeOpenValue = long.Parse(PlayerPrefs.GetString(TIME_OPEN_KEY, "0"));
        achievementIndex = PlayerPrefs.GetInt(ACHIEVEMENT_INDEX_KEY, 0);
        AchievementPoint = PlayerPrefs.GetInt(ACHIEVEMENT_POINT_KEY, 0);
    }

    /// <summary>
    /// The time box to open next; savemodel.currentOpenValue is the UTC second it opens at.
    /// </summary>
    public GiftBoxViewModel TimeGiftBoxViewModel
    {
        get
        {
            StartNewDay();
            GiftBoxConfig config = BoxConfig(GiftType.Time, timeIndex);
            return config == null ? null : new GiftBoxViewModel { config = config, savemodel = new GiftBoxSaveModel { currentOpenValue = timeOpenValue } };
        }
    }

    /// <summary>
    /// The achievement box to open next; savemodel.currentOpenValue is the points it needs.
    /// </summary>
    public GiftBoxViewModel AchievemntGiftBoxViewModel
    {
        get
        {
            StartNewDay();
            GiftBoxConfig config = BoxConfig(GiftType.Achievement, achievementIndex);
            return config == null ? null : new GiftBoxViewModel { config = config, savemodel = new GiftBoxSaveModel { currentOpenValue = config.openReqirement } };
        }
    }

    public bool HasReachRequirement(GiftType type)
    {
        GiftBoxViewModel viewModel = type == GiftType.Time ? TimeGiftBoxViewModel : AchievemntGiftBoxViewModel;
        if (viewModel == null)
        {
            return false;
        }
        long reached = type == GiftType.Time ? TimeUtils.RealCurrentUTCSeconds() : AchievementPoint;
        return reached >= viewModel.savemodel.currentOpenValue;
    }

    public void ChangeAchieventPoint(int point)
    {
        AchievementPoint += point;
        Save();
    }

    /// <summary>
    /// Gives the rewards of the open time box and starts the wait of the next one.
    /// </summary>
    public void ClaimTimeGiftBoxReward()
    {
        GiftBoxViewModel viewModel = TimeGiftBoxViewModel;
        timeIndex++;
        GiftBoxConfig next = BoxConfig(GiftType.Time, timeIndex);
        if (next != null)
        {
            timeOpenValue = TimeUtils.RealCurrentUTCSeconds() + next.openReqirement;
        }
        Save();
        ClaimReward(viewModel, GiftType.Time);
    }

    /// <summary>
    /// Gives the rewards of the open achievement box; its points are used up.
    /// </summary>
    public void ClaimAchievementGiftBoxReward()
    {
        GiftBoxViewModel viewModel = AchievemntGiftBoxViewModel;
        AchievementPoint -= viewModel.config.openReqirement;
        achievementIndex++;
        Save();
        ClaimReward(viewModel, GiftType.Achievement);
    }

    /// <summary>
    /// A box has become ready to open: the challenge entry looks at its red dot again.
    /// </summary>
    public void SendGiftboxNotify(GiftType type)
    {
        NotificationManager.Instance.SendNotification(NotificationName.TIME_BOX_FRESH, type);
    }

    /// <summary>
    /// Tells the views that show gift box state, like the challenge entry's red dot, to look again.
    /// </summary>
    public void UpdateGiftNotifyState()
    {
        NotificationManager.Instance.SendNotification(NotificationName.UI_STATE_CHANGED);
    }

    /// <summary>
    /// Gives each reward as a task reward is given, counted for the challenge window's effects at its
    /// close as the task reward window counts them, then shows them in the gift box reward window.
    /// </summary>
    private void ClaimReward(GiftBoxViewModel viewModel, GiftType type)
    {
        foreach (GiftBoxRewardConfig reward in viewModel.config.RewardConfig)
        {
            int number = (int)reward.num;
            switch (reward.rewardType)
            {
                case 1:
                    CurrencyManager.Instance.AddUserDiamond("gift_box", number);
                    NotificationManager.Instance.SendNotification(NotifyTypes.UpdateShowDiamondNumber, number);
                    break;
                case 2:
                    Singleton<CashExpressManager>.Instance.AddFrequency(number);
                    NotificationManager.Instance.SendNotification(NotifyTypes.UpdateCashExpressNumber, number);
                    break;
                case 3:
                    InstanceManager.Instance.BottomPropsManager.AddBottomProp(number, 1);
                    NotificationManager.Instance.SendNotification(NotifyTypes.UpdateSkipItemNumber, number);
                    break;
                case 4:
                    InstanceManager.Instance.GildManager.AddGildNumber(number);
                    NotificationManager.Instance.SendNotification(NotifyTypes.UpdateGuildNumber, number);
                    break;
                case 5:
                    ChangeAchieventPoint(number);
                    NotificationManager.Instance.SendNotification(NOTIFY_ACHIEVEMENT_POINT_ADDED, number);
                    break;
            }
        }
        ShowWindowData windowData = new ShowWindowData();
        windowData.contextData = new WindowContextData_GiftBoxReward { GiftBoxViewModel = viewModel, GiftType = type };
        GameUIUtils.OnShowWindow(WindowID.WindowID_GiftBoxRewardView, windowData);
        UpdateGiftNotifyState();
    }

    /// <summary>
    /// On the first look of a UTC day both rows start again from their first box.
    /// </summary>
    private void StartNewDay()
    {
        long now = TimeUtils.RealCurrentUTCSeconds();
        int today = (int)(now / DAY_SECONDS);
        if (today == day)
        {
            return;
        }
        day = today;
        timeIndex = 0;
        achievementIndex = 0;
        timeOpenValue = now + BoxConfig(GiftType.Time, 0).openReqirement;
        Save();
    }

    private static GiftBoxConfig BoxConfig(GiftType type, int index)
    {
        List<GiftBoxConfig> configs = Singleton<InstanceManager>.Instance.CSVModelManager.GiftBoxConfigs.FindAll(config => config.type == (int)type);
        return index < configs.Count ? configs[index] : null;
    }

    private void Save()
    {
        PlayerPrefs.SetInt(DAY_KEY, day);
        PlayerPrefs.SetInt(TIME_INDEX_KEY, timeIndex);
        PlayerPrefs.SetString(TIME_OPEN_KEY, timeOpenValue.ToString());
        PlayerPrefs.SetInt(ACHIEVEMENT_INDEX_KEY, achievementIndex);
        PlayerPrefs.SetInt(ACHIEVEMENT_POINT_KEY, AchievementPoint);
    }
}
