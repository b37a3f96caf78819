/*
 * Main-line task whose progress source depends on its type: type 1 reads GetMaxProductNumber for
 * needProductId, while types 2 and 3 count notifications from a baseline kept in a
 * MainTaskSaveModel. HandleNoti mirrors progress into that save model, and Achieve and
 * TaskFinished replace the base behavior.
 */
using Jalsarix;

public class MainTask : TaskBase
{
	#region 判定相关
	public const int TYPE_ACHICHEVE = 1; // 原有类型
	public const int TYPE_REBORN = 2; // 重生次数
	public const int TYPE_EXPEND = 3; // 升级次数
	public const int TARGET_REBORN = 999;
	#endregion

	/// <summary>
	/// For any type other than 2 and 3 this must be assigned from outside, since Init only creates
	/// it for those two types and HandleNoti and TaskFinished dereference it.
	/// </summary>
	public MainTaskSaveModel SaveModel;
	public MainTaskModel mainTaskConfig {
		get {
			return (MainTaskModel)curConfig;
		}
	}

	protected override void Init()
	{
		// Runs after TaskInit has set curProgress from the saved value, so both branches overwrite
		// it.
		if (mainTaskConfig.type == TYPE_REBORN || mainTaskConfig.type == TYPE_EXPEND) {
			InitExpandTypeTask (mainTaskConfig.type);
		} else {
			InitRecordTypeTask ();
		}
		InitRewardConfig();
	}

	/// <summary>
	/// 手动刷新一下主线任务
	/// </summary>
	public void Refresh()
	{
		// Sets isAchieve directly instead of calling Achieve, so no 80u notification or log is
		// sent here.
		if (mainTaskConfig.type == TYPE_ACHICHEVE)
		{
			curProgress = LevelDataManager.Instance.GetMaxProductNumber(mainTaskConfig.needProductId);
			if(curProgress >= mainTaskConfig.needNumber)
			{
				isAchieve = true;
			}
		}

	}

	void InitRewardConfig()
	{
		// Each '_'-separated entry is an amount at its 1-based position; "0_50_0_3" yields models
		// 2 with 50 and 4 with 3, while zero or unparsable entries are skipped.
		string[] rewards = mainTaskConfig.prize_content.Split (new char[] { '_' });
		System.Collections.Generic.List<TaskRewardNumModel> tempRewaedList = new System.Collections.Generic.List<TaskRewardNumModel>();
		for (int i = 0; i < rewards.Length; i++) {
			string rewardString = rewards [i];
			int rewardNumber = 0;
			int.TryParse (rewardString, out rewardNumber);
			if (rewardNumber != 0) {
				TaskRewardNumModel model = new TaskRewardNumModel (i + 1);
				model.number = rewardNumber;
				tempRewaedList.Add (model);
			}

		}

		rewardModel = tempRewaedList.ToArray ();

	}

	void InitRecordTypeTask()
	{
		curProgress = LevelDataManager.Instance.GetMaxProductNumber(mainTaskConfig.needProductId);
		if(curProgress >= mainTaskConfig.needNumber)
		{
			isAchieve = true;
		}
	}

	void InitExpandTypeTask(int type)
	{
		if(SaveModel == null)
		{
			SaveModel = new MainTaskSaveModel();
			SaveModel.id = mainTaskConfig.id;
			SaveModel.isComplete = false;
		}
		// A targetNumber of -1 means no baseline yet. Once it is set, later loads keep the saved
		// values. Progress counts from the baseline, as needNumber does; for a reborn task the
		// target is the claim count at which it completes.
		if (SaveModel.targetNumber < 0) {
			if (type == TYPE_REBORN) {
				// With ClaimTimes 5 and needNumber 3 the stored target is 8.
				SaveModel.targetNumber = LevelDataManager.Instance.ClaimTimes + (int)mainTaskConfig.needNumber;
				SaveModel.currentProgress = 0;
			}
			if (type == TYPE_EXPEND) {
				SaveModel.targetNumber = (int)mainTaskConfig.needNumber;
				SaveModel.currentProgress = 0;
			}
		}
		curProgress = SaveModel.currentProgress;
		if(curProgress >= mainTaskConfig.needNumber)
		{
			isAchieve = true;
		}

	}

	protected override System.Collections.Generic.List<uint> AddNotify()
	{
		notifyList.Add(79u);
		notifyList.Add(36u);
		notifyList.Add(11u);
		return notifyList;
	}

	protected override void HandleNoti(Notification notification)
	{
		// 如果当前界面是活动地图，则不改变数据
		if (LevelManager.Instance.isEventMap)
		{
			return;
		}
		if(!SaveModel.isActive)
		{
			return;
		}
		// 高级地图数据改变
		if(notification.name == 79u && mainTaskConfig.type == TYPE_ACHICHEVE)
		{
			if(notification.param[0].ToString() == curConfig.needProductId)
			{
				// Re-reads the absolute maximum rather than adding, so repeated 79u notifications
				// cannot over-count.
				curProgress = LevelDataManager.Instance.GetMaxProductNumber(mainTaskConfig.needProductId);
			}
		}
		else if(notification.name == 36u && mainTaskConfig.type == TYPE_REBORN)
		{
			curProgress ++;
		}
		else if(notification.name == 11u && mainTaskConfig.type == TYPE_EXPEND)
		{
			curProgress += (int)notification.param[1];
		}

		// Runs for each notification that passes the guards, truncating progress to an int for
		// saving.
		SaveModel.currentProgress = (int)curProgress;
	}

	protected override void Achieve()
	{
		bool isNotAchieve = !isAchieve;
		// isAchieve is set before notifying so listeners see the task as achieved; the base 68u
		// notification is not sent.
		isAchieve = true;
		if (isNotAchieve) {
			NotificationManager.Instance.SendNotification (80u, curConfig.id);
			Singleton<EventLogger>.Instance.LogEventTotal("complete_main_task", "action", curConfig.id.ToString(), false);
		}
	}

    protected override void TaskFinished()
    {
		// isComplete makes the log and TaskManager call happen once; unlike the base, listeners
		// stay registered afterwards.
		if (!SaveModel.isComplete) {
			Singleton<EventLogger>.Instance.LogEventTotal ("reward_main_task", "action", curConfig.id.ToString (), false);
			InstanceManager.Instance.TaskManager.CompelteMainTask();
		}
		SaveModel.isComplete = true;
    }
}
