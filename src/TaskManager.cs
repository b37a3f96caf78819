/*
 * Keeps two sets of tasks. Daily tasks are rebuilt from a saved JSON list on the same UTC day, and
 * regenerated on a new day. Main tasks form a chain taken from config, with at most one active.
 * The constructor loads the save data and refresh time, then restores the completion count, then
 * the daily tasks, then the main tasks. InitTaskByID is the one factory that turns a config row
 * into a TaskBase subclass. Rewards come either from a config's '-'-separated string or from two
 * weighted random draws. Save writes both sets back to the data singletons, and Update counts
 * refreshTimeLeft down once a second.
 */
using LitJson;
using Jalsarix;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskManager
{
    #region TaskReward
    /// <summary>
    /// Reward type codes are read by LoadRewardContent and InitRandomTask. GetDailyTaskRewards
    /// assigns types by position, so the first amount in a reward string is TYPE_GOLD.
    /// </summary>
    public const int TYPE_GOLD = 1;      //金币
    public const int TYPE_CASH_EXPRESS = 2;  //现金红包
    public const int TYPE_INSTANT_MONEY = 3;   //随机时间红包
    public const int TYPE_GILD_CURRENY = 4;//插转币

    public const int TYPE_BOX_ACHIEMENT = 5; //宝箱进度
    public const int TYPE_SUIT = 6; //衣服
    public const int TYPE_MAPSTAR = 7;

    #endregion


    /// <summary>
    /// The taskIndex of the second daily slot. ResetDailyTask makes sure one task of this index
    /// exists, and InitRandomTask scales up its rewards.
    /// </summary>
    private const int ACTIVE_TASK_TYPE = 2;
    /// <summary>
    /// Restored only when the last refresh day is today; otherwise it restarts at 0, and
    /// SaveDailyTask writes it back.
    /// </summary>
    public int completeCount = 0;
    private const int TIME_UPDATE_INTERVAL = 1;
    /// <summary>
    /// In whole seconds. It is loaded from save, counted down by UpdateRefreshTime, clamped at 0
    /// and saved again.
    /// </summary>
    public int refreshTimeLeft {
        get;
        private set;
    }

    /// <summary>
    /// Deserialized in Init and refilled by each SaveDailyTask. ResetDailyTask and AutoRefreshDaily
    /// read its achieved entries to carry unclaimed tasks over.
    /// </summary>
    private List<TaskSaveModel> saveData;
    private List<TaskBase> taskList;
    private List<TaskModel> alltaskConfig;
    private float time_Interval = 0.0f;

    /// <summary>
    /// Built lazily with two weight tables: [0] uses task1weight for taskIndex 1, and [1] uses
    /// task2weight for taskIndex 2.
    /// </summary>
    private List<RandomUtil.RandomObject>[] randomRewardType;

    private bool allDailyTaskComplete;

    private List<MainTask> mainTaskList;
    private List<MainTaskModel> mainTaskConfig;
    private List<MainTaskSaveModel> tempMainSaveData;
    /// <summary>
    /// Stays -1 when no main task is incomplete at load, and reaches mainTaskList.Count once the
    /// last task is completed; CurrentMainTask returns null in both cases.
    /// </summary>
    private int currentMainTaskIndex = -1;

    public TaskManager()
    {
        Init();
    }

    public List<TaskBase> TaskList
    {
        get { return taskList; }
    }

    public bool HasDailyTaskAchieve
    {
        get
        {
            // Stays false while taskList is null, which happens while the career feature is
            // locked.
            bool hasComplete = false;

            if (TaskList != null)
            {
                foreach (var task in TaskList)
                {
                    if (task.isAchieve)
                    {
                        hasComplete = true;
                        break;
                    }
                }
            }

            return hasComplete;
        }
    }

    private void Init()
    {
        var json = Jalsarix.Singleton<CommonDataManager>.Instance.DailyTaskSaveData;
        // A missing or empty saved string gives an empty list, so later loops over saveData never
        // see null from this path.
        if (!string.IsNullOrEmpty(json))
        {
            saveData = JsonMapper.ToObject<List<TaskSaveModel>>(json);  
        }
        else
        {
            saveData = new List<TaskSaveModel>();
        }

        refreshTimeLeft = Jalsarix.Singleton<LevelDataManager>.Instance.TaskRefreshTime;
        // The order matters. ResetDailyTask inside InitDailyTask stamps today as the refresh day.
        // If InitEventCount ran after it, a stale count from an earlier day would be read back as
        // today's.
        InitEventCount();
        InitDailyTask();
        InitMainTask();
    }

    public void InitEventCount()
    {

        // Restores the count only within the same UTC day, so a new day resets it to 0.
        bool isTheSameDay = CheckTheSameDay();
        if (isTheSameDay)
        {
            completeCount = Jalsarix.Singleton<CommonDataManager>.Instance.DailyTaskCompleteCount;
        }
        else
        {
            completeCount = 0;
        }
    }

    private void InitRandomReward()
    {
        randomRewardType = new List<RandomUtil.RandomObject>[2];
        for (int i = 0; i < randomRewardType.Length; i++)
        {
            randomRewardType[i] = new List<RandomUtil.RandomObject>();
            // Each table gets one entry per TaskTypeList row; the entry pairs that row's weight
            // with its type, a combination code that GetTaskReward decodes.
            for (int j = 0; j < Singleton<InstanceManager>.Instance.CSVModelManager.TaskTypeList.Count; j++)
            {
                TaskRewardTypeModel model = Singleton<InstanceManager>.Instance.CSVModelManager.TaskTypeList[j];

                RandomUtil.RandomObject newObj;
                if (i == 0)
                {
                    newObj = new RandomUtil.RandomObject(model.task1weight, model.type);
                }
                else
                {
                    newObj = new RandomUtil.RandomObject(model.task2weight, model.type);
                }
                randomRewardType[i].Add(newObj);
            }
        }
    }

    /// <summary>
    /// The index must be a taskIndex of 1 or 2, since index - 1 picks the table; 0 or 3 would go
    /// outside the two-element array. Codes 1 to 3 give one reward type, and codes 4 to 7 give
    /// pairs or all three; for example, 5 gives gold plus instant money. Any other code returns
    /// null.
    /// </summary>
    private TaskRewardNumModel[] GetTaskReward(int index)
    {
        TaskRewardNumModel[] rewards = null;

        if (randomRewardType == null)
        {
            InitRandomReward();
        }

        switch (RandomUtil.GetRandomNumberByWeight(randomRewardType[index - 1]))
        {
            case 1:
                rewards = new TaskRewardNumModel[] { new TaskRewardNumModel(1) };
                break;
            case 2:
                rewards = new TaskRewardNumModel[] { new TaskRewardNumModel(2) };
                break;
            case 3:
                rewards = new TaskRewardNumModel[] { new TaskRewardNumModel(3) };
                break;
            case 4:
                rewards = new TaskRewardNumModel[] { new TaskRewardNumModel(1), new TaskRewardNumModel(2) };
                break;
            case 5:
                rewards = new TaskRewardNumModel[] { new TaskRewardNumModel(1), new TaskRewardNumModel(3) };
                break;
            case 6:
                rewards = new TaskRewardNumModel[] { new TaskRewardNumModel(2), new TaskRewardNumModel(3) };
                break;
            case 7:
                rewards = new TaskRewardNumModel[] { new TaskRewardNumModel(1), new TaskRewardNumModel(2), new TaskRewardNumModel(3) };
                break;
        }

        if (rewards != null)
        {
            for (int i = 0; i < rewards.Length; i++)
            {
                // Each placeholder type is replaced by a copy of a weighted-random row of that
                // type from TaskNumList. The copy constructor means later changes to number leave
                // the config row unchanged.
                rewards[i] = new TaskRewardNumModel(RandomReward(TaskRewardList(rewards[i].type)));
            }
        }

        return rewards;

    }

    private List<TaskRewardNumModel> TaskRewardList(int type)
    {
        // Returns an empty list when no row has the type.
        List<TaskRewardNumModel> newTaskList = new List<TaskRewardNumModel>();
        for (int i = 0; i < Singleton<InstanceManager>.Instance.CSVModelManager.TaskNumList.Count; i++)
        {
            var model = Singleton<InstanceManager>.Instance.CSVModelManager.TaskNumList[i];
            if (model.type == type)
            {
                newTaskList.Add(model);
            }
        }
        return newTaskList;
    }

    /// <summary>
    /// Rows are weighted by their weight and drawn by id. With duplicate ids the first matching row
    /// wins, and an id with no matching row gives null.
    /// </summary>
    private TaskRewardNumModel RandomReward(List<TaskRewardNumModel> list)
    {
        List<RandomUtil.RandomObject> randomlist = new List<RandomUtil.RandomObject>();
        for (int i = 0; i < list.Count; i++)
        {
            var model = new RandomUtil.RandomObject(list[i].weight, list[i].id);
            randomlist.Add(model);
        }
        int id = RandomUtil.GetRandomNumberByWeight(randomlist);
        foreach (var item in list)
        {
            if (item.id == id)
            {
                return item;
            }
        }
        return null;
    }

    public void InitDailyTask()
    {
        // taskList stays null until career is unlocked; the null checks in HasDailyTaskAchieve,
        // OnClickReward and SaveDailyTask cover that case.
        if (!Jalsarix.Singleton<CommonDataManager>.Instance.CareerUnlocked)
        {
            return;
        }

        taskList = new List<TaskBase>();
        alltaskConfig = Singleton<InstanceManager>.Instance.CSVModelManager.TaskModelList;
        allDailyTaskComplete = Jalsarix.Singleton<LevelDataManager>.Instance.AllTaskComplete;
        bool isSameDay = CheckTheSameDay();

        // A saved all-complete flag only counts on the day it was set, so a new day regenerates
        // tasks.
        if (!isSameDay)
        {
            allDailyTaskComplete = false;
        }

        // Same day: tasks are rebuilt from save with needAutoRefresh false, and entries whose id
        // is gone from config are dropped. Same day with an empty save and the all-complete flag
        // set leaves the list empty.
        if (isSameDay && saveData != null && saveData.Count > 0)
        {
            for (int i = 0; i < saveData.Count; i++)
            {
                TaskBase tempTaskBase = InitTaskByID(saveData[i].id, saveData[i].curNumber, saveData[i].rewardModel, false, saveData[i].needProductId);
                if (tempTaskBase != null)
                {
                    taskList.Add(tempTaskBase);
                }
            }
        }
        else
        {
            if (!allDailyTaskComplete) ResetDailyTask();
        }

    }

    /// <summary>
    /// 手动刷新
    /// </summary>
    public void ResetDailyTask()
    {
        // Each old task gets RemoveNotify before the list is cleared.
        taskList.ForEach(task => task.RemoveNotify());
        taskList.Clear();
        // Stamping today here makes CheckTheSameDay return true for the rest of the day.
        Jalsarix.Singleton<LevelDataManager>.Instance.TaskRefreshDay = TimeUtils.CurrentUTCDay().ToString();

        for (int i = 0; i < saveData.Count; i++)
        {
            // Achieved but unclaimed tasks are carried over with needAutoRefresh true, so claiming
            // one later in RemoveTask draws a random replacement for its slot.
            if (saveData[i].isAchieve)
            {
                TaskBase tempTaskBase = InitTaskByID(saveData[i].id, saveData[i].curNumber, saveData[i].rewardModel, true, saveData[i].needProductId);
                if (tempTaskBase != null)
                {
                    taskList.Add(tempTaskBase);
                }
            }
        }

        bool hasActiveTypeTask = false;
        for (int i = 0; i < taskList.Count; i++)
        {
            TaskBase task = taskList[i];
            if (task != null && task.curConfig != null && task.curConfig.taskIndex == ACTIVE_TASK_TYPE)
            {
                hasActiveTypeTask = true;
                break;
            }
        }

        // Only slot 2 is filled here, with the first config row of that taskIndex in config order;
        // its rewards come from the row's own string, not a random draw.
        if (!hasActiveTypeTask)
        {
            for (int i = 0; i < alltaskConfig.Count; i++)
            {
                TaskModel m = alltaskConfig[i];
                if (m.taskIndex == ACTIVE_TASK_TYPE)
                {
                    TaskRewardNumModel[] rewards = null;
                    GetDailyTaskRewards(m.rewards, ref rewards);
                    TaskBase tempTaskBase = InitTaskByID(m.id, 0, rewards);
                    if (tempTaskBase != null)
                    {
                        tempTaskBase.nextTask = true;
                        taskList.Add(tempTaskBase);
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Position i gives reward type i + 1. For example, "100-0-1" gives gold 100 and type 3 with 1;
    /// zero or unparsable amounts are skipped. A null or empty string leaves rewards as passed in,
    /// and all zeros give an empty array, not null.
    /// </summary>
    public void GetDailyTaskRewards(string rewardsStr, ref TaskRewardNumModel[] rewards)
    {
        if (string.IsNullOrEmpty(rewardsStr))
        {
            return;
        }

        var tempArr = rewardsStr.Split(GameConst.SPLIT_CHAR_1);
        if (tempArr == null || tempArr.Length <= 0)
        {
            return;
        }

        List<TaskRewardNumModel> rewardNumModels = new List<TaskRewardNumModel>();
        for (int i = 0; i < tempArr.Length; i++)
        {
            var tempNumStr = tempArr[i];
            int num = 0;
            int.TryParse(tempNumStr, out num);
            if (num != 0)
            {
                TaskRewardNumModel model = new TaskRewardNumModel(i + 1, num);
                rewardNumModels.Add(model);
            }
        }

        rewards = rewardNumModels.ToArray();
    }

    /// <summary>
    /// 自动刷新
    /// </summary>
    public void AutoRefreshDaily()
    {
        // Carry-over works as in ResetDailyTask, but afterwards both slots 1 and 2 are filled with
        // random tasks when no carried task holds them.
        taskList.ForEach(task => task.RemoveNotify());
        taskList.Clear();
        Jalsarix.Singleton<LevelDataManager>.Instance.TaskRefreshDay = TimeUtils.CurrentUTCDay().ToString();

        for (int i = 0; i < saveData.Count; i++)
        {
            if (saveData[i].isAchieve)
            {
                TaskBase tempTaskBase = InitTaskByID(saveData[i].id, saveData[i].curNumber, saveData[i].rewardModel, true, saveData[i].needProductId);
                if (tempTaskBase != null)
                {
                    taskList.Add(tempTaskBase);
                }
            }
        }

        for (int i = 1; i < 3; i++)
        {
            int targetIndex = i;
            TaskBase tempTaskBase = taskList.FirstOrDefault(data => data.curConfig.taskIndex == targetIndex);
            if (tempTaskBase == null)
            {
                InitRandomTask(i);
            }
        }
    }

    public bool CheckTheSameDay()
    {
        long lastRefreshDay = 0;
        // A missing or unparsable day parses to 0 before it is compared with today's day value.
        long.TryParse(Jalsarix.Singleton<LevelDataManager>.Instance.TaskRefreshDay, out lastRefreshDay);
        return TimeUtils.isSameDay(lastRefreshDay, TimeUtils.CurrentUTCDay());
    }

    public void Update()
    {
        // The interval is subtracted rather than set to zero, so leftover time carries over. After
        // a 2.5 s frame the countdown drops once, and the remaining 1.5 s fires on the next frame.
        time_Interval += Time.deltaTime;
        if (time_Interval >= TIME_UPDATE_INTERVAL)
        {
            time_Interval -= TIME_UPDATE_INTERVAL;
            UpdateRefreshTime(TIME_UPDATE_INTERVAL);
        }
    }

    public void UpdateRefreshTime(int interval)
    {
        refreshTimeLeft -= interval;
        if (refreshTimeLeft <= 0)
        {
            refreshTimeLeft = 0;
        }
    }

    /// <summary>
    /// The next task in a chain is the config row directly after the current one, and only if it
    /// has the same taskIndex. With rows [A(1), B(1), C(2)], A leads to B, while B and the last row
    /// lead to null. A task that is found is also appended to taskList.
    /// </summary>
    private TaskBase GetNextDailyTask(TaskBase currentTask)
    {
        if (currentTask == null)
        {
            return null;
        }

        if (currentTask.curConfig == null)
        {
            return null;
        }

        if (alltaskConfig == null)
        {
            return null;
        }

        int nextTaskId = 0;
        TaskModel nextModel = null;
        for (int i = 0; i < alltaskConfig.Count; i++)
        {
            if (alltaskConfig[i] != null &&
                alltaskConfig[i].id == currentTask.curConfig.id &&
                i + 1 < alltaskConfig.Count)
            {
                if (alltaskConfig[i + 1].taskIndex == currentTask.curConfig.taskIndex)
                {
                    nextTaskId = alltaskConfig[i + 1].id;
                    nextModel = alltaskConfig[i + 1];
                    break;
                }
            }
        }

        // An id of 0 counts as not found.
        if (nextTaskId == 0 || nextModel == null)
        {
            return null;
        }

        TaskRewardNumModel[] rewards = null;
        GetDailyTaskRewards(nextModel.rewards, ref rewards);
        TaskBase newTask = InitTaskByID(nextTaskId, 0, rewards);
        if (newTask != null)
        {
            newTask.nextTask = true;
            taskList.Add(newTask);
        }

        return newTask;
    }

    /// <summary>
    /// A scratch list reused by InitRandomTask and cleared at the start of each call.
    /// </summary>
    private List<RandomUtil.RandomObject> randoms = new List<RandomUtil.RandomObject>();

    /// <summary>
    /// Picks a config row of this taskIndex by weight, then draws its rewards. For slot 2, gold is
    /// tripled and cash express doubled; for example, gold 100 becomes 300. These are copies, so
    /// the config rows stay unchanged.
    /// </summary>
    private TaskBase InitRandomTask(int taskIndex)
    {
        randoms.Clear();
        for (int i = 0; i < alltaskConfig.Count; i++)
        {
            if (alltaskConfig[i].taskIndex == taskIndex)
            {
                RandomUtil.RandomObject newObj = new RandomUtil.RandomObject(alltaskConfig[i].weight, alltaskConfig[i].id);
                randoms.Add(newObj);
            }
        }
        int randomID = RandomUtil.GetRandomNumberByWeight(randoms);
        TaskRewardNumModel[] rewards = GetTaskReward(taskIndex);

        if (taskIndex == ACTIVE_TASK_TYPE && rewards != null)
        {
            for (int r = 0; r < rewards.Length; r++)
            {
                if (rewards[r].type == TYPE_GOLD)
                {
                    rewards[r].number *= 3;
                }
                else if (rewards[r].type == TYPE_CASH_EXPRESS)
                {
                    rewards[r].number *= 2;
                }
            }
        }
        TaskBase newTask = InitTaskByID(randomID, 0, rewards);
        if (newTask != null)
        {
            taskList.Add(newTask);
        }

        return newTask;
    }

    private TaskBase FindTaskById(int id)
    {
        if (taskList != null)
        {
            foreach (TaskBase item in taskList)
            {
                if (item != null && item.curConfig != null && item.curConfig.id == id)
                {
                    return item;
                }
            }
        }
        return null;
    }

    private TaskModel FindTaskConfigById(int id)
    {
        if (alltaskConfig != null)
        {
            foreach (TaskModel item in alltaskConfig)
            {
                if (item != null && item.id == id)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Replacement depends on flags: needAutoRefresh draws a random task for the same slot,
    /// otherwise nextTask moves to the next chain task. InitTaskByID sets nextTask true on every
    /// task, so each task without auto refresh takes the chain branch. The notification carries the
    /// new task, then the old one.
    /// </summary>
    public void RemoveTask(int id)
    {
        TaskBase task = FindTaskById(id);
        if (task != null)
        {
            taskList.Remove(task);
            if (task.needAutoRefresh)
            {
                TaskBase disptchTask = InitRandomTask(task.curConfig.taskIndex);
                NotificationManager.Instance.SendNotification(NotificationEnum.ON_BIGTASK_REFRESH, disptchTask, task);
            }
            else if (task.nextTask)
            {
                TaskBase nextDailyTask = GetNextDailyTask(task);
                if (nextDailyTask != null)
                {
                    NotificationManager.Instance.SendNotification(NotificationEnum.ON_BIGTASK_REFRESH, nextDailyTask, task);
                }
            }
        }

        // Emptying the list saves the all-complete flag at once, so InitDailyTask skips
        // regeneration for the rest of that day.
        if (taskList != null && taskList.Count == 0)
        {
            allDailyTaskComplete = true;
            Jalsarix.Singleton<LevelDataManager>.Instance.AllTaskComplete = allDailyTaskComplete;
        }

        task = null;
    }

    public void OnClickReward(int id)
    {
        if (taskList != null)
        {
            // Every achieved task with this id is claimed, not just the first.
            for (int i = 0; i < taskList.Count; i++)
            {
                TaskBase task = taskList[i];
                if (task != null && task.curConfig != null && task.curConfig.id == id && task.isAchieve)
                {
                    task.OnClickReward();
                }
            }
        }
    }

    /// <summary>
    /// Values must match the config type column. Main (0) and any code not listed have no case in
    /// InitTaskByID, so they log an error and yield null.
    /// </summary>
    private enum TaskType  //任务类型
    {
        Main = 0,
        Product = 1,    //产品等级到x x
        Offline = 2,    //离线奖励
        AngelClaim = 3, //转生金币奖励
        BuyUpgrade = 4, //购买升级 
        UnlockAchieve = 5,  //解锁成就
        PlayGoldSlot = 6,   //金条老虎机抽奖
        CostDiamond = 7,    //消耗钻石
        DoubleBonusTime = 8,//现金双倍次数
        SpeedUpTime = 9,    //每日任务加速
        GetFreeBonus = 10,  //领取免费红包
        ProductExpandAccumulative = 11,//升级x倍
        WatchVideo = 12,
        GetBounsTime = 13,
    }

    /// <summary>
    /// Progress restores saved advancement, and needAutoRefresh marks carried-over achieved tasks.
    /// needProductId is used only for Product tasks.
    /// </summary>
    private TaskBase InitTaskByID(int id, double progress, TaskRewardNumModel[] reward, bool needAutoRefresh = false, string needProductId = null)
    {
        TaskBase task = null;
        TaskModel config = FindTaskConfigById(id);
        if (config == null)
        {
            return null;
        }

        switch ((TaskType)config.type)
        {
            case TaskType.Product:
                task = new ProductExpandTask();
                // This writes the saved product id, or for a new task a random one from 1 to the
                // number of products, into the shared config row, which every task built from that
                // row will see.
                config.needProductId = needProductId ?? Random.Range(1, Singleton<InstanceManager>.Instance.CSVModelManager.ProductDataConfigs.Count + 1).ToString();
                break;
            case TaskType.Offline:
                task = new GetOfflineTask();
                break;
            case TaskType.AngelClaim:
                task = new AngelClaimTask();
                break;
            case TaskType.BuyUpgrade:
                task = new BuyUpgradeTask();
                break;
            case TaskType.UnlockAchieve:
                task = new AchieveTask();
                break;
            case TaskType.PlayGoldSlot:
                task = new GoldSlotTask();
                break;
            case TaskType.DoubleBonusTime:
                task = new RevenueTempBonusTask();
                break;
            case TaskType.SpeedUpTime:
                task = new SpeedUpTempBonusTask();
                break;
            case TaskType.GetFreeBonus:
                task = new FreeBonusTask();
                break;
            case TaskType.CostDiamond:
                task = new CostDiamondTask();
                break;
            case TaskType.ProductExpandAccumulative:
                task = new ProductExpandAccumulativeTask();
                break;
            case TaskType.WatchVideo:
                task = new WatchVideoTask();
                break;
            case TaskType.GetBounsTime:
                task = new GetBounsTimesTask();
                break;
        }

        if (task != null)
        {
            // nextTask is set after TaskInit for every task built here, overriding whatever
            // TaskInit left.
            task.TaskInit(config, progress, reward, needAutoRefresh);
            task.nextTask = true;
        }
        else
        {
            // A null return is skipped by every caller in this class, so an unknown type just
            // drops the task.
            Debug.LogError("this is error");
        }

        return task;
    }

    public void LoadRewardContent(TaskRewardNumModel rewardNumModel, ref UILabel prizeContent, ref UISprite prizeSprite,
                                    UIAtlas gildAtlas, UIAtlas mainAtlas)
    {
        // The text and atlas defaults are set first and overridden per type. A number of 100 shows
        // "X100", and a fractional 2.5 shows "X2.5".
        prizeContent.text = "X" + rewardNumModel.number;
        prizeSprite.atlas = mainAtlas;

        switch (rewardNumModel.type)
        {
            case TYPE_GOLD:
                prizeSprite.spriteName = "1";
                break;
            case TYPE_CASH_EXPRESS:
                prizeSprite.spriteName = "Home_Cash_Icon";
                break;
            case TYPE_INSTANT_MONEY:
                // Instant money always shows "X1". Its number picks the icon, where 2, 3 and 4
                // give the 1-day, 7-day and 14-day icons. Other numbers, and the suit and map-star
                // types, keep the sprite name the widget already had.
                prizeContent.text = "X1";
                int paramValue = (int)rewardNumModel.number;
                switch (paramValue)
                {
                    case 2:
                        prizeSprite.spriteName = "1D_Icon";
                        break;
                    case 3:
                        prizeSprite.spriteName = "7D_Icon";
                        break;
                    case 4:
                        prizeSprite.spriteName = "14D_Icon";
                        break;
                }
                break;
            case TYPE_GILD_CURRENY:
                prizeSprite.atlas = gildAtlas;
                prizeSprite.spriteName = "Gild_Icon";
                break;
            case TYPE_BOX_ACHIEMENT:
                prizeSprite.spriteName = "Task_Icon";
                break;
        }
    }

    public void Save()
    {
        // Main tasks are saved even while the daily list is null.
        SaveMainTask();
        SaveDailyTask();
    }

    private void SaveDailyTask()
    {
        // While career is locked, nothing daily is written, including the count and refresh time.
        if (taskList != null)
        {
            saveData.Clear();
            foreach (TaskBase item in taskList)
            {
                if (item != null)
                {
                    TaskSaveModel tempData = new TaskSaveModel();
                    tempData.curNumber = item.curProgress;
                    tempData.id = item.curConfig.id;
                    tempData.isAchieve = item.isAchieve;
                    tempData.rewardModel = item.rewardModel;
                    // Read from the config row that all tasks from that row share, so tasks from
                    // the same row save the same product id.
                    tempData.needProductId = item.curConfig.needProductId;
                    saveData.Add(tempData);
                }
            }
            Jalsarix.Singleton<CommonDataManager>.Instance.DailyTaskSaveData = JsonMapper.ToJson(saveData);
            Jalsarix.Singleton<LevelDataManager>.Instance.AllTaskComplete = allDailyTaskComplete;
            Jalsarix.Singleton<CommonDataManager>.Instance.DailyTaskCompleteCount = completeCount;
            Jalsarix.Singleton<LevelDataManager>.Instance.TaskRefreshTime = refreshTimeLeft;
        }

    }

    public MainTask CurrentMainTask
    {
        get
        {
            // Every read calls Refresh on the task, so repeated reads refresh repeatedly.
            if (currentMainTaskIndex < 0 || currentMainTaskIndex >= mainTaskList.Count)
            {
                return null;
            }

            MainTask task = mainTaskList[currentMainTaskIndex];
            task.Refresh();
            return task;
        }
    }

    public bool HasMainTaskAchieve
    {
        get
        {
            bool hasComplete = false;

            if (mainTaskList != null)
            {
                foreach (var task in mainTaskList)
                {
                    // Counts only the active, not yet completed task, so achieved tasks elsewhere
                    // in the chain don't raise the flag.
                    if (task.isAchieve && task.SaveModel != null && task.SaveModel.isActive && !task.SaveModel.isComplete)
                    {
                        hasComplete = true;
                        break;
                    }
                }
            }

            return hasComplete;
        }
    }

    private void InitMainTask()
    {
        var json = Jalsarix.Singleton<LevelDataManager>.Instance.MainTaskSaveData;
        List<MainTaskSaveModel> mainSaveData = new List<MainTaskSaveModel>();
        if (!string.IsNullOrEmpty(json))
        {
            mainSaveData = JsonMapper.ToObject<List<MainTaskSaveModel>>(json);
        }

        mainTaskList = new List<MainTask>();
        mainTaskConfig = Singleton<InstanceManager>.Instance.CSVModelManager.MainTaskModelList;
        bool searchActive = true;
        int index = 0;
        // One MainTask per config row in config order. The first row whose save isn't complete
        // becomes active and current; a row with no save is treated as incomplete.
        foreach (MainTaskModel mMainTaskModel in mainTaskConfig)
        {
            MainTask task = new MainTask();
            MainTaskSaveModel saveModel = mainSaveData.Find(model => model.id == mMainTaskModel.id);
            if (saveModel != null)
            {
                task.SaveModel = saveModel;
            }
            else
            {
                task.SaveModel = new MainTaskSaveModel() { id = mMainTaskModel.id, isComplete = false };
            }

            if (searchActive && !task.SaveModel.isComplete)
            {
                currentMainTaskIndex = index;
                task.SaveModel.isActive = true;
                searchActive = false;
            }

            // Main tasks always start at progress 0 with no reward array; any saved state lives in
            // SaveModel.
            task.TaskInit(mMainTaskModel, 0, null);
            index++;
            mainTaskList.Add(task);
        }
    }

    private void SaveMainTask()
    {
        if (mainTaskList != null)
        {
            // The list is reused between saves. It holds the tasks' own SaveModel objects, which
            // are then serialized.
            if (tempMainSaveData == null)
            {
                tempMainSaveData = new List<MainTaskSaveModel>();
            }
            else
            {
                tempMainSaveData.Clear();
            }

            foreach (MainTask item in mainTaskList)
            {
                if (item != null && item.SaveModel != null)
                {
                    tempMainSaveData.Add(item.SaveModel);
                }
            }
            Jalsarix.Singleton<LevelDataManager>.Instance.MainTaskSaveData = JsonMapper.ToJson(tempMainSaveData);
        }
    }

    /// <summary>
    /// This needs a current main task, since CurrentMainTask is dereferenced at once. It moves the
    /// active flag one step along. Past the last task nothing is active and CurrentMainTask returns
    /// null. isComplete is not set here.
    /// </summary>
    public void CompelteMainTask()
    {
        CurrentMainTask.SaveModel.isActive = false;
        currentMainTaskIndex++;
        if (CurrentMainTask != null)
        {
            CurrentMainTask.SaveModel.isActive = true;
        }
        NotificationManager.Instance.SendNotification(NotificationEnum.ON_MAINTASK_REFRESH);
    }

    public void OnClickMainTaskReward()
    {
        TaskBase task = CurrentMainTask;
        // A reward is claimed only when the current task is achieved; with no current task nothing
        // happens.
        if (task != null && task.isAchieve)
        {
            task.OnClickReward();
        }
    }

}
