/*
 * Tracks seven-day login rewards. Init loads saved per-day progress from CommonDataManager as JSON
 * through LitJson, or builds a fresh unreceived list, then resets it according to the user's
 * strategy and derives each day's display state from that progress and the check-in flag.
 * TryReceivedLoginReward grants a day's rewards by type and updates both the day model and the
 * progress record. Save writes the progress back as JSON, and nothing is persisted until Save
 * runs. CheckInSucc must run before days after the first can become claimable, because it sets the
 * flag that InitDayLoginModel reads.
 */
using System.Collections.Generic;
using LitJson;
using Jalsarix;
using DG.Tweening;
using UnityEngine;

public class LoginRewardManager : Singleton<LoginRewardManager>
{
	public LoginRewardProgressRate loginRewardProgressRate { get; private set; }

	public const int TYPE_GOLD = 1;
    public const int TYPE_CASH_EXPRESS = 2;
    public const int TYPE_INSTANT_MONEY = 3;
    public const int TYPE_GILD_CURRENY = 4;

    public static int LOGIN_DAY_NUM = 7;

    /// <summary>
    /// Only CheckInSucc sets this to true; while it is false, every unreceived day after day 1 is
    /// shown as UnReceived.
    /// </summary>
    private bool todayCanReceived = false;
    private List<DayLoginModel> _dayLoginModel;
    public bool HasShowLoginRewardRedPoint = false;

    /// <summary>
    /// Read from CommonDataManager by Init; it decides when InitLoginRewardProgressRate wipes
    /// progress.
    /// </summary>
    private ReceivedStrategy currentUserReceivedStrategy = ReceivedStrategy.OrderCirculation;

	public LoginRewardManager()
    {
        Init();
    }

	public List<DayLoginModel> DayLoginModel
    {
        get
        {
            if (_dayLoginModel == null)
            {
                InitDayLoginModel();
            }
            return _dayLoginModel;
        }
    }

	/// <summary>
	/// The strategy must be set before InitLoginRewardProgressRate, which uses it to decide whether
	/// to clear progress, and progress must load before InitDayLoginModel reads it.
	/// </summary>
	public void Init()
	{
        currentUserReceivedStrategy = (ReceivedStrategy)Jalsarix.Singleton<Jalsarix.CommonDataManager>.Instance.LoginStrategy;
		InitLoginRewardProgressRate();
		InitDayLoginModel();
    }

	public void CheckInSucc()
    {
        todayCanReceived = true;
        currentUserReceivedStrategy = (ReceivedStrategy)Singleton<SwitchersManager>.Instance.LoginRewardStrategy;
        // Writing the switcher's strategy back first matters because Init reloads
        // currentUserReceivedStrategy from this same stored value; without the write, Init would
        // restore the old strategy.
        Jalsarix.Singleton<Jalsarix.CommonDataManager>.Instance.LoginStrategy = (int)currentUserReceivedStrategy;
        // Init re-parses progress from the stored string, so afterwards progress reflects only
        // what Save last wrote.
        Init();
        if (GameUIUtils.IsShowWindow(WindowID.WindowID_ChallengeView))
        {
            NotificationManager.Instance.SendNotification(131u);
        }
    }

	/// <summary>
	/// Builds LOGIN_DAY_NUM day entries by indexing both the CSV reward list and DayProgressRates
	/// by position, so each must hold at least that many entries.
	/// </summary>
	void InitDayLoginModel()
    {
        var loginRewardModelList = Singleton<InstanceManager>.Instance.CSVModelManager.LoginRewardModelList;

        if (_dayLoginModel == null)
        {
            _dayLoginModel = new List<DayLoginModel>(LOGIN_DAY_NUM);
        }
        else
        {
            _dayLoginModel.Clear();
        }

        DayLoginModel previousDayModel = null;
        for (int i = 0; i < LOGIN_DAY_NUM; i++)
        {
            DayLoginModel dayModel = new DayLoginModel();
            dayModel.id = loginRewardModelList[i].id;
            dayModel.LoginRewardsConfig = loginRewardModelList[i];

            if (loginRewardProgressRate.DayProgressRates[i].AlreadyReceived)
            {
                dayModel.ReceivedState = LoginRewardReceivedState.AlreadyReceived;
            }
            else
            {
                // An unreceived first day is always claimable, even before check-in.
                if (i == 0)
                {
                    dayModel.ReceivedState = LoginRewardReceivedState.CanReceived;
                }
                else
                {
                    // Example after check-in with days 1–2 received: day 3 follows a received day
                    // and becomes CanReceived, while days 4–7 follow a non-received day and become
                    // CurrentShouldReceived, so only one day at a time is claimable.
                    if (todayCanReceived)
                    {
                        // previousDayModel is never null here, because i > 0 means the loop
                        // already ran at least once.
                        dayModel.ReceivedState = (previousDayModel.ReceivedState == LoginRewardReceivedState.AlreadyReceived) ? LoginRewardReceivedState.CanReceived : LoginRewardReceivedState.CurrentShouldReceived;
                    }
                    else
                    {
                        dayModel.ReceivedState = LoginRewardReceivedState.UnReceived;
                    }
                }
            }
            previousDayModel = dayModel;
            _dayLoginModel.Add(dayModel);
        }
    }

	private void InitLoginRewardProgressRate()
    {
        string loginRewardRateStr = Jalsarix.Singleton<Jalsarix.CommonDataManager>.Instance.LoginRewardProgressRate;
        // An empty or missing stored string yields a fresh record with days numbered 1 to
        // LOGIN_DAY_NUM, all unreceived, with lastTime 0.
        if (!string.IsNullOrEmpty(loginRewardRateStr))
        {
            loginRewardProgressRate = JsonMapper.ToObject<LoginRewardProgressRate>(loginRewardRateStr);
        }
        else
        {
            loginRewardProgressRate = new LoginRewardProgressRate();
            loginRewardProgressRate.DayProgressRates = new List<LoginDayRewardProgressRate>(LOGIN_DAY_NUM);
            for (int i = 0; i < LOGIN_DAY_NUM; i++)
            {
                loginRewardProgressRate.DayProgressRates.Add(new LoginDayRewardProgressRate { time = 0, day = i + 1, AlreadyReceived = false });
            }
        }

        bool isCleared = false;

        switch (currentUserReceivedStrategy)
        {
            // OrderCirculation restarts the cycle only once every stored day is received;
            // IsAllReceived also reports true for an empty list.
            case ReceivedStrategy.OrderCirculation:
                if (loginRewardProgressRate.IsAllReceived())
                {
                    isCleared = true;
                }
                break;
            case ReceivedStrategy.IntervalRestart:
                long cur_time = TimeUtils.RealCurrentUTCSeconds();
                // IntervalRestart also restarts when nothing was ever claimed, or when the last
                // claim is more than one day back as counted by TimeUtils.IntervalDayNum, so a gap
                // in claims starts again from day 1.
                if (loginRewardProgressRate.lastTime == 0 || TimeUtils.IntervalDayNum(cur_time, loginRewardProgressRate.lastTime) > 1 || loginRewardProgressRate.IsAllReceived())
                {
                    isCleared = true;
                }
                break;
        }

        if (isCleared)
        {
            loginRewardProgressRate.ClearProgressRate();
        }
    }

    /// <summary>
    /// Determines whether this instance is today can receive.
    /// </summary>
	public bool IsTodayCanReceived()
	{
		// Reads the field without lazy building and returns true if any day is CanReceived, which
		// includes an unreceived day 1.
		if (_dayLoginModel != null)
		{
			for (int i = 0; i < _dayLoginModel.Count; i++)
			{
                if (_dayLoginModel[i] != null && _dayLoginModel[i].ReceivedState == LoginRewardReceivedState.CanReceived)
                {
					return true;
                }
			}
		}
		return false;
	}

    /// <summary>
    /// Checks the some day can receive.
    /// </summary>
    /// <returns><c>true</c>, if some day can receive was checked, <c>false</c> otherwise.</returns>
    /// <param name="day">Day.[1,7]</param>
	public bool CheckSomeDayCanReceived(int day)
    {
        //为什么要判断Count大于day呢，因为DayLoginModel的数量不确定
        if (DayLoginModel != null && day >= 1 && day <= LOGIN_DAY_NUM && day <= DayLoginModel.Count)
        {
            //当天为领取
            if (DayLoginModel[day - 1].ReceivedState == LoginRewardReceivedState.CanReceived)
            {
                // day is 1-based, so day 3 checks index 2; only the exact CanReceived state
                // counts, not CurrentShouldReceived.
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tries the received login reward.
    /// </summary>
    /// <returns><c>true</c>, if received login reward was tryed, <c>false</c> otherwise.</returns>
    /// <param name="day">Day.[1,7]</param>
	public bool TryReceivedLoginReward(int day)
    {
        if (day < 1 || day > LOGIN_DAY_NUM)
        {
            return false;
        }
        if (!CheckSomeDayCanReceived(day))
        {
            return false;
        }

        if (DayLoginModel != null && day <= DayLoginModel.Count)
        {
            // Only this day's state changes here; neighbouring days keep states such as
            // CurrentShouldReceived until InitDayLoginModel runs again through Init.
            DayLoginModel[day - 1].ReceivedState = LoginRewardReceivedState.AlreadyReceived;
            LoginReward[] loginRewards = DayLoginModel[day - 1].LoginRewardsConfig.rewards;

            if (loginRewards != null && loginRewards.Length > 0)
            {
                foreach (var loginReward in loginRewards)
                {
                    int loginRewardNum = loginReward.num;
                    // TYPE_GOLD is granted through AddUserDiamond, and type values with no case
                    // are skipped without error.
                    switch (loginReward.type)
                    {
                        case TYPE_GOLD:
                            MonoSingleton<CurrencyManager>.Instance.AddUserDiamond("task Finished", loginRewardNum);
                            break;
                        case TYPE_CASH_EXPRESS:
                            Singleton<CashExpressManager>.Instance.AddFrequency(loginRewardNum);
                            break;
                        case TYPE_INSTANT_MONEY:
                            //直接获得瞬时金钱
                            Singleton<InstanceManager>.Instance.BottomPropsManager.AddBottomProp(loginRewardNum, 1);
                            break;
                        case TYPE_GILD_CURRENY:
                            Singleton<InstanceManager>.Instance.GildManager.AddGildNumber(loginRewardNum);
                            break;
                        default:
                            break;
                    }
                }
            }

			// The claim is recorded in progress with the same timestamp used for lastTime, and it
			// only reaches storage when Save is called.
			long time = TimeUtils.RealCurrentUTCSeconds();
			loginRewardProgressRate.lastTime = time;
			loginRewardProgressRate.lastLoginDay = day;
			loginRewardProgressRate.OnReceivedReward(day, time);
            NotificationManager.Instance.SendNotification(132u);
        }

        return true;
    }

	public void Save()
	{
		if (loginRewardProgressRate != null)
        {
            // Writes the JSON string that InitLoginRewardProgressRate parses on the next Init.
            Jalsarix.Singleton<Jalsarix.CommonDataManager>.Instance.LoginRewardProgressRate = JsonMapper.ToJson(loginRewardProgressRate);
        }
	}
}
