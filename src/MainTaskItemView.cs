/*
 * Shows the current main task, its progress bar and its reward icons, and redraws itself on two
 * notifications. Notification 80 carries the id of an achieved task and only redraws when it is
 * the task on show. The refresh notification loads whatever task TaskManager now holds. A claim
 * through OnClickReward goes to TaskManager, which is what leads to that refresh.
 */
using Jalsarix;
using UnityEngine;

/// <summary>
/// 主线任务Item: the current main task with its progress and rewards, claimed here once achieved.
/// With no main task left it shows the completed state.
/// </summary>
public class MainTaskItemView : PinItemViewBase
{
    [SerializeField] private GameObject main_ProgressObj;
    [SerializeField] private GameObject main_CompleteObj;

    [SerializeField] private UILabel desLabel;
    [SerializeField] private UILabel progressLabel;
    [SerializeField] private UISprite progressSprite;

    [Header("Rewards")]
    [SerializeField] private UISprite RewardBtnSprite;
    [SerializeField] private GameObject claimBtn;
    [SerializeField] private UIGrid prizeRoot;
    [SerializeField] private GameObject prizePrefab;

    [Header("Atlas")]
    [SerializeField] private UIAtlas _MainAtlas;
    [SerializeField] private UIAtlas _GildAtlas;

    /// <summary>
    /// The task last passed to SetMainTaskData. It is null once every main task is done.
    /// </summary>
    private MainTask _curTask;

    protected override void OnItemStart()
    {
    }

    protected override void OnItemDestroy()
    {
    }

    override protected System.Collections.Generic.List<uint> AddNotify()
    {
        // This bare id is matched as 80u again in HandleNoti.
        notifyList.Add(80u);
        notifyList.Add(NotificationEnum.ON_MAINTASK_REFRESH);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        switch (notification.name)
        {
            case 80u:
                // The shown task was achieved: the claim button lights up.
                if (_curTask != null && (int)notification.param[0] == _curTask.curConfig.id)
                {
                    SetMainTaskData(_curTask);
                }
                break;
            case NotificationEnum.ON_MAINTASK_REFRESH:
                // The claimed task made way for the next one, or for none.
                SetMainTaskData(Singleton<InstanceManager>.Instance.TaskManager.CurrentMainTask);
                break;
        }
    }

    public void SetMainTaskData(MainTask task)
    {
        _curTask = task;
        // Exactly one of the two panels is shown. With no task, the method stops before touching
        // any label.
        main_ProgressObj.SetActive(task != null);
        main_CompleteObj.SetActive(task == null);
        if (task == null)
        {
            return;
        }

        MainTaskModel config = task.mainTaskConfig;
        // {0} is the target and {1} the name of the business the task counts.
        ProductDataConfig product = Singleton<InstanceManager>.Instance.CSVModelManager.ProductDataConfigs.Find(data => data.id == config.needProductId);
        desLabel.text = string.Format(config.des, config.needNumber, product != null ? product.name : string.Empty);

        // The count is capped at the target, so 150 against a target of 100 shows "100/100".
        progressLabel.text = string.Format("{0}/{1}", Mathf.Min((float)task.curProgress, (float)config.needNumber), config.needNumber);
        // The fill is clamped to the 0–1 range the sprite takes.
        progressSprite.fillAmount = Mathf.Clamp01((float)(task.curProgress / config.needNumber));

        // The button sprite is the only visible difference between a claimable task and one still
        // in progress.
        RewardBtnSprite.spriteName = task.isAchieve ? "Task_Tycoon_Btn" : "Task_Card_BG";
        // Assigning onClick replaces the earlier handler, so repeated redraws do not stack clicks.
        UIEventListener.Get(claimBtn).onClick = OnClickReward;

        // Old reward icons are removed first, so redraws do not pile up duplicates.
        NGUITools.DestroyChildren(prizeRoot.transform);
        foreach (TaskRewardNumModel reward in task.rewardModel)
        {
            GameObject newItem = NGUITools.AddChild(prizeRoot.gameObject, prizePrefab);
            UILabel label = newItem.transform.GetChild(0).GetComponent<UILabel>();
            UISprite sprite = newItem.GetComponent<UISprite>();
            // TaskManager fills in the label and sprite of the new child from the reward and the
            // two atlases.
            Singleton<InstanceManager>.Instance.TaskManager.LoadRewardContent(reward, ref label, ref sprite, _GildAtlas, _MainAtlas);
        }
        // Lays out the grid again now that its children have changed.
        prizeRoot.Reposition();
    }

    private void OnClickReward(GameObject go)
    {
        // Ignores clicks with no task or with a task not yet achieved, so claiming only happens
        // from the lit-up state.
        if (_curTask == null || !_curTask.isAchieve) return;
        Singleton<SoundManager>.Instance.playAchieveClip();
        Singleton<InstanceManager>.Instance.TaskManager.OnClickMainTaskReward();
    }
}
