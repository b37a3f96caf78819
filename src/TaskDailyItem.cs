/*
 * Drives the single daily-task row: it shows one of three panels (progress, completed, locked),
 * counts down the seconds left until the next midnight, and rebuilds the reward icons for the
 * current task. TaskView creates the row and then calls one of UpdateCurTaskItem,
 * UpdateCompletedItem or UpdateLockItem. Later, notifications 83u and 85u switch the row to the
 * completed panel or swap in a new task. While the row is not locked, Update ticks the countdown
 * once per accumulated second, and UpdateEndIN writes it to whichever panel isCompleted selects.
 */
using Jalsarix;
using UnityEngine;

/// <summary>
/// 每日任务Item
/// </summary>
public class TaskDailyItem : PinItemViewBase
{
    [SerializeField] private GameObject daily_ProgressObj;
    [SerializeField] private GameObject daily_CompleteObj;
    [SerializeField] private GameObject daily_LockObj;

    [SerializeField] private UILabel desLabel;
    [SerializeField] private UILabel endsInLabel;
    [SerializeField] private UILabel progressLabel;
    [SerializeField] private UISprite progressSprite;

    [Header("Rewards")]
    [SerializeField] private UISprite RewardBtnSprite;
    [SerializeField] private GameObject claimBtn;
    [SerializeField] private UIGrid prizeRoot;
    [SerializeField] private GameObject prizePrefab;

    [Header("Complete")]
    [SerializeField] private UILabel completeEndInLabel;

    [SerializeField] private UILabel LockLabel;

    [Header("Atlas")]
    [SerializeField] private UIAtlas _MainAtlas;
    [SerializeField] private UIAtlas _GildAtlas;

    [Header("EventTheme Color Label")]
    [SerializeField] private System.Collections.Generic.List<UILabel> eventThemeColorLabel;

    private string LockLabelFormat = "在{0}解锁";

    private TaskBase _curTask;

    /// <summary>
    /// Seconds accumulated since the last countdown tick; Update carries the fraction over.
    /// </summary>
    private float time;
    /// <summary>
    /// Seconds left until the next midnight, set in OnItemStart and lowered by one per tick.
    /// </summary>
    private double cutTime;
    private bool isUnlock = true;
    private bool isCompleted;

    private const int FREQUENTLY = 1;


    protected override void OnItemDestroy()
    {
    }

    protected override void OnItemStart()
    {
        ApplyEventTheme();
        // Seconds from now to the start of tomorrow, e.g. at 23:00:00 this gives 3600.
        cutTime = (RealDateTime.Today.AddDays(1) - RealDateTime.Now).TotalSeconds;
        UpdateEndIN();
     
        //Lock
        RuntimeProductData product =  Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID("2");
        if (product != null)
        {
            LockLabel.text = string.Format(LockLabelFormat, product.DataConfig.name);
        }
    }

    override protected System.Collections.Generic.List<uint> AddNotify()
    {
        notifyList.Add(83u);
        notifyList.Add(85u);
        return notifyList;
    } 

    protected override void HandleNoti(Notification notification)
    {
        switch (notification.name)
        {
            case 83u:
                // Switches to the completed panel only when the notified task is this row's task
                // and it is not flagged for automatic refresh; UpdateEndIN then writes the
                // countdown to the completed label instead.
                TaskBase task = (TaskBase)notification.param[0];
                if (task == _curTask && !_curTask.needAutoRefresh)
                {
                    UpdateCompletedItem();
                    UpdateEndIN();
                }
                break;
            case 85u:
                // param[0] is the replacement task and param[1] the task it replaces; a failed
                // cast or a too-short param array is caught and logged instead of escaping the
                // handler.
                try
                {
                    TaskBase refreshTask = (TaskBase)notification.param[0];
                    if ((TaskBase)notification.param[1] == _curTask)
                    {
                        UpdateCurTaskItem(refreshTask);
                    }
                }
                catch
                {
                    Debugger.LogError("CMD_DAILY_AUTO_REFRESH task is wrong");
                }
                break;


        }
    }

    /// <summary>
    /// 0 shows the progress panel, 1 the completed panel, 2 the locked panel; any other value hides
    /// all three.
    /// </summary>
    private void SetViewState(int state)
    {
        daily_ProgressObj.SetActive(state == 0);
        daily_CompleteObj.SetActive(state == 1);
        daily_LockObj.SetActive(state == 2);
    }

    public void UpdateCurTaskItem(TaskBase task)
    {
        _curTask = task;
        isCompleted = false;
        InitNotCompleteView();
    }

    private void OnClickReward(GameObject go)
    {
        // Clicks do nothing until the task reports isAchieve; the claim itself is handed to
        // TaskManager.
        if (!_curTask.isAchieve) return;
        Singleton<InstanceManager>.Instance.TaskManager.OnClickReward(_curTask.curConfig.id);
        Singleton<SoundManager>.Instance.playAchieveClip();
    }

    private void InitNotCompleteView()
    {
        SetViewState(0);

        //进度
        progressLabel.text = string.Format("{0}/{1}", _curTask.curProgress, _curTask.curConfig.needNumber);
        progressSprite.fillAmount = (float)(_curTask.curProgress / _curTask.curConfig.needNumber);

        //任务描述
        desLabel.text = _curTask.describe;

        InitAchieve();

        // Runs as a coroutine because the old prize icons are cleared one per frame before the new
        // ones are added.
        StartCoroutine(InitReward());

        UIEventListener.Get(claimBtn).onClick = OnClickReward;

    }

    private void InitAchieve()
    {
        if (_curTask.isAchieve)
        {
            RewardBtnSprite.spriteName = "Task_Tycoon_Btn";
        }
        else
        {
            RewardBtnSprite.spriteName = "Task_Card_BG";
        }
    }

    private System.Collections.IEnumerator InitReward()
    {
        // Destroy only takes effect at the end of the frame, so each pass yields before reading
        // GetChild(0) again; without the yield the same first child would be targeted on every
        // pass and the others left in place.
        int count = prizeRoot.gameObject.transform.childCount;
        for(int i = 0; i < count; i++)
        {
            Destroy(prizeRoot.gameObject.transform.GetChild(0).gameObject);
            yield return null;
        }
            


        TaskRewardNumModel[] reward = _curTask.rewardModel;
        foreach (var item in reward)
        {
            GameObject newItem = NGUITools.AddChild(prizeRoot.gameObject, prizePrefab);

            UILabel label = newItem.transform.GetChild(0).GetComponent<UILabel>();
            UISprite sprite = newItem.GetComponent<UISprite>();

            // TaskManager fills the new prize's label and sprite from the reward entry and is
            // passed both atlases.
            Singleton<InstanceManager>.Instance.TaskManager.LoadRewardContent(item, ref label, ref sprite,
                _GildAtlas, _MainAtlas);
           
            
        }

        // Waits a frame so the added children are in place before the grid is repositioned.
        yield return null;
        ResetRewardRootPos(); 

    }
   

    private void Update()
    {
        if (isUnlock)
        {
            time += Time.deltaTime;
            if (time >= 1f)
            {
                // Subtracting 1 instead of zeroing keeps the remainder, e.g. 1.02 becomes 0.02, so
                // ticks stay one second apart on average.
                time--;
                cutTime--;

                UpdateEndIN();
            }
        }
    }

    private void UpdateEndIN()
    {
        if (isCompleted)
            completeEndInLabel.text = TimeUtils.GetTimeFormat(cutTime);
        else endsInLabel.text = TimeUtils.GetTimeFormat(cutTime);
    }

    //完成任务，领取
    public void UpdateCompletedItem()
    {
        isCompleted = true;
        SetViewState(1);
    }

    //没解锁
    public void UpdateLockItem()
    {
        isUnlock = false;
        SetViewState(2);
    }

    private void ResetRewardRootPos()
    {
      
        prizeRoot.Reposition();
       
    }

    private void ApplyEventTheme()
    {
    }

}
