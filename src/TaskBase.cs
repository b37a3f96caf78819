/*
 * Base lifecycle for event-driven tasks: TaskInit registers notification listeners, restores
 * progress and marks achievement, then runs the subclass Init. Each notification goes to the
 * subclass HandleNoti, after which progress reaching needNumber triggers Achieve once.
 * OnClickReward grants rewards, sends 83u and calls TaskFinished, which by default removes the
 * listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using Jalsarix;

public abstract class TaskBase
{

    public double curProgress;

    public TaskRewardNumModel[] rewardModel;

    public TaskModel curConfig;

    public bool isAchieve;

    public bool needAutoRefresh;

    /// <summary>
    /// Filled by subclass AddNotify overrides; the same list is later used to remove the listeners.
    /// </summary>
    protected List<uint> notifyList = new List<uint>();

    public bool nextTask = false;

    public string describe;

    #region public method

    public void TaskInit(TaskModel config, double saveProgress = 0, TaskRewardNumModel[] reward = null, bool needRefrsh = false)
    {
        // Registration happens before curConfig is set, so AddNotify overrides must not read the
        // config.
        RegisterNotify();
        curConfig = config;
        curProgress = saveProgress;
        needAutoRefresh = needRefrsh;
        if (curProgress >= curConfig.needNumber)
        {
            isAchieve = true;
        }
        rewardModel = reward;
        // Runs last so overrides can overwrite curProgress, isAchieve and describe after the saved
        // values are applied.
        Init();
    }

    protected virtual void Init()
    {
        try
        {
    		// An exception from a null or mismatched des is swallowed, leaving describe unchanged.
    		describe = string.Format (curConfig.des, curConfig.needNumber);
        }
        catch
        { }
    }

    #endregion

    #region private method
    protected virtual void TaskFinished()
    {
        RemoveNotify();
    }

    protected virtual void Achieve()
    {
        isAchieve = true;
        NotificationManager.Instance.SendNotification(68u, curConfig.id);
    }

    public void OnClickReward()
    {
        // Rewards are granted and 83u sent before TaskFinished runs.
        ClaimReward();
        TaskFinished();
    }

    void ClaimReward()
    {
        TaskRewardView.ShowTaskRewardView(rewardModel);

        // rewardModel must be non-null here; TaskInit leaves it null unless one is passed in or an
        // override such as MainTask's sets it.
        for (int index = 0; index < rewardModel.Length; index++) {
            int rewardType = rewardModel [index].type;
            double number = rewardModel [index].number;

            // Amounts are truncated to int, and reward types not listed are skipped.
            switch (rewardType)
            {
                case TaskManager.TYPE_GOLD: //Diamond
                    CurrencyManager.Instance.AddUserDiamond("task Finished", (int)number);
                    break;
                case TaskManager.TYPE_CASH_EXPRESS: //gold
                    Singleton<CashExpressManager>.Instance.AddFrequency((int)number);
                    break;
                case TaskManager.TYPE_INSTANT_MONEY: //BottomProps
                    InstanceManager.Instance.BottomPropsManager.AddBottomProp((int)number, 1);
                    break;
                case TaskManager.TYPE_GILD_CURRENY: //Gild
                    InstanceManager.Instance.GildManager.AddGildNumber((int)number);
                    break;
                case TaskManager.TYPE_BOX_ACHIEMENT: // 礼物能量
                    InstanceManager.Instance.GiftBoxManager.ChangeAchieventPoint((int)number);
				    NotificationManager.Instance.SendNotification(127u, (int)number);

                    break;
            }
        }

        NotificationManager.Instance.SendNotification(83u, this);
    }

    protected virtual List<uint> AddNotify()
    {
        return notifyList;
    }

    void RegisterNotify()
    {
        // The return value is ignored; registration iterates notifyList itself.
        AddNotify();
        foreach (var notification in notifyList)
        {
            NotificationManager.Instance.RegisterListener(notification, HandleNotification);
        }
    }

    public void RemoveNotify()
    {
        foreach (var notification in notifyList)
        {
            NotificationManager.Instance.RemoveListener(notification, HandleNotification);
        }
    }

    protected virtual void HandleNoti(Notification notification)
    {
        
    }

    void HandleNotification(Notification notification)
    {
        HandleNoti(notification);
        // 判定是否已经完成
        if(!isAchieve && curProgress >= curConfig.needNumber)
        {
            // The isAchieve check makes this run once, even as later notifications raise progress
            // further.
            Achieve();
        }
    }

    #endregion
}
