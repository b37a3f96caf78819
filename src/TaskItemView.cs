/*
 * Activity button for challenges. Its red dot combines achieved main or daily tasks, an openable
 * gift box and a claimable login reward. The task and box parts are hidden while the challenge
 * window is open or after notices mark them viewed, and other notices clear those marks again.
 * Update checks once a second whether the timed gift box has reached its open time and shows the
 * dot when it does.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalsarix;

public class TaskItemView : BaseActivityItemView {
	private const float UpdateInterval = 1.0f;
	private float nextUpdate;

	#region fields

	[SerializeField]
	private GameObject Redpoint;

	private bool taskCompletetionViewed; //当主线 or 支线任务完成界面已经查看后，显示小红点
	private bool boxClaimedViewed; //领取了启动箱
	/// <summary>
	/// Set in InitView from the time-box requirement, set again by Update when the open time
	/// passes, and cleared by MANUAL_CLICK_BOX.
	/// </summary>
	private bool timeboxWaitForClaim; //10min box待领取

    #endregion

    #region properties

    private bool hasTaskAchieve
    {
        get
        {
            return Singleton<InstanceManager>.Instance.TaskManager.HasMainTaskAchieve || Singleton<InstanceManager>.Instance.TaskManager.HasDailyTaskAchieve;
        }
    }
    
    private bool hasClaimLoginReward
    {
        get
        {
            return Singleton<LoginRewardManager>.Instance.IsTodayCanReceived();
        }
    }
    
    private bool hasBoxOpen
    {
        get
        {
            return Singleton<InstanceManager>.Instance.GiftBoxManager.HasReachRequirement (GiftType.Achievement) || timeboxWaitForClaim;
		}
    }
    
    private bool isChallengeViewShowed
    {
        get
        {
            return GameUIUtils.IsShowWindow(WindowID.WindowID_ChallengeView);
        }
    }
    
    private bool RedDotShouldShowInTask
    {
        get
        {
            return !isChallengeViewShowed && !taskCompletetionViewed && hasTaskAchieve;
        }
    }
    
    private bool RedDotShouldShowInBox
    {
        get
        {
            return !isChallengeViewShowed && !boxClaimedViewed && hasBoxOpen;
        }
    }
    #endregion
    
    #region Unity方法

    void Update()
    {
        // The accumulator keeps the remainder: 0.7 plus 0.4 gives 1.1, so one check runs and 0.1
        // carries over.
        nextUpdate += Time.deltaTime;
        if(nextUpdate >= UpdateInterval){
            nextUpdate -= UpdateInterval;
            GiftBoxViewModel giftModel = Singleton<InstanceManager>.Instance.GiftBoxManager.TimeGiftBoxViewModel;
            if (giftModel != null)
            {
                long CurrentOpenValue = giftModel.savemodel.currentOpenValue;
                long CurrUTCSeconds = TimeUtils.RealCurrentUTCSeconds();
                // Acts only when the flag changes to waiting; once it is set, this check does
                // nothing until MANUAL_CLICK_BOX clears it.
                if(CurrUTCSeconds >= CurrentOpenValue && !timeboxWaitForClaim) {
                    timeboxWaitForClaim = true;
                    if(!isChallengeViewShowed){ // 如果正在显示Challenge界面（有可能被RedDotShouldShowInBox定义为小红点显示 但boxClaimedViewed(boolean) 控制）
                        boxClaimedViewed = false;
                    }
                    UpdateRedDotState();
                }
            }
        }
    }    
    #endregion
    
    
    
    #region override methods

    public override void InitView(ActivityItem item)
    {
        base.InitView(item);
        // The dot is computed before timeboxWaitForClaim is set here, so a time box that is
        // already ready counts only from the next notice onward.
        UpdateRedDotState();
        timeboxWaitForClaim = Singleton<InstanceManager>.Instance.GiftBoxManager.HasReachRequirement (GiftType.Time);
    }
    protected override void OnItemClick(GameObject obj)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
        if(!isChallengeViewShowed)
            GameUIUtils.OnShowWindow(WindowID.WindowID_ChallengeView, null); // by design 由于设计 GiftSaveModel任务数据在ChallengeView显示后改变 TIME宝箱数据也随之改变 启动宝箱的声音播放需要上述变化生效
        // Runs whether or not the window was just opened.
        Singleton <InstanceManager>.Instance.GiftBoxManager.UpdateGiftNotifyState();
	}
	
	protected override List<uint> AddNotify()
	{
		notifyList.Add(NotificationName.DAILY_NOTIY_CHANGED);
		notifyList.Add(NotificationName.TIME_BOX_FRESH);
		notifyList.Add (NotificationName.CLOSE_VIEW_COMPLETED);
		notifyList.Add (NotificationName.CLOSE_VIEW_COMPLETED_NEW);
		notifyList.Add (NotificationName.UI_STATE_CHANGED);
        notifyList.Add(NotificationName.SHOW_OPEN_BOX_VIEW);
        notifyList.Add(NotificationName.MANUAL_CLICK_BOX);
        return base.AddNotify();
	}
    #endregion
    
    #region utility methods
    private void UpdateRedDotState()
    {
        // The login reward part is not hidden by the challenge window or by the viewed marks.
        bool enable = RedDotShouldShowInTask || RedDotShouldShowInBox || hasClaimLoginReward;
        Redpoint.SetActive(enable);
    }
    #endregion
    
    #region override methods
    protected override void HandleNoti(Notification notification)
    {
        base.HandleNoti (notification);      
        if (notification.name == NotificationName.CLOSE_VIEW_COMPLETED_NEW)
        {            
            // Closing a view marked new counts as viewing both the tasks and the box.
            taskCompletetionViewed = true;
            boxClaimedViewed = true;
        }
        else if (notification.name == NotificationName.DAILY_NOTIY_CHANGED ||
                 notification.name == NotificationName.TIME_BOX_FRESH)
        {
            // New daily or time-box data makes the tasks count as unseen again.
            taskCompletetionViewed = false;
        }
        else if(notification.name == NotificationName.CLOSE_VIEW_COMPLETED)
        {
            // A plain view close lets the box part of the dot show again.
            boxClaimedViewed = false;
        }
        else if(notification.name == NotificationName.MANUAL_CLICK_BOX) // 击开ManualBox使10min box待领取通知无效 
        {
            timeboxWaitForClaim = false;
        }
        // Every notice handled here recomputes the dot, including UI_STATE_CHANGED and
        // SHOW_OPEN_BOX_VIEW, which have no branch of their own.
        UpdateRedDotState();
    }
    #endregion
}
