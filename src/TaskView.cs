/*
 * Builds the task panel: it adds the main-task row and then one daily-task row to the same table,
 * repositions the table and pulls the scroll view back inside its bounds. Before the daily row is
 * filled, InitDaily lets TaskManager create the daily tasks on first use or reset them on a new
 * day. The row then gets the first usable task, the completed state, or the locked state when
 * careers are not unlocked. Afterwards only a main-task refresh with no current main task is
 * handled, by clearing the main row.
 */
using Jalsarix;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 任务View，Controller
/// </summary>
public class TaskView : PinItemViewBase
{

    [SerializeField] private GameObject dailyItem;
    [SerializeField] private GameObject mainTaskItemPrefab;
    [SerializeField] private UITable dailyItemGrid;
    [SerializeField] private UIScrollView taskScrollView;


    /// <summary>
    /// Read through the singleton on each access rather than cached.
    /// </summary>
    private TaskManager taskManager { get { return Singleton<InstanceManager>.Instance.TaskManager; } }

    private GameObject mainTaskItem;

    protected override void OnItemStart()
    {

        InitView();
        Singleton<EventLogger>.Instance.LogEventTotal("show_task", "action", "show", false);
        GameUIUtils.AdjustItemPanelSortOder(gameObject);
    }

    //初始化
    private void InitView()
    {
        InitMainTask();

        InitDaily();

        dailyItemGrid.Reposition();
        // Passing true snaps the content back inside the scroll bounds at once instead of
        // animating.
        taskScrollView.RestrictWithinBounds(true);
    }

    override protected List<uint> AddNotify()
    {
        notifyList.Add(NotificationEnum.ON_MAINTASK_REFRESH);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        switch (notification.name)
        {

            case NotificationEnum.ON_MAINTASK_REFRESH:
                // mainTaskItem is tested with Unity's implicit bool, so a destroyed row is
                // skipped.
                if (Singleton<InstanceManager>.Instance.TaskManager.CurrentMainTask == null &&  mainTaskItem)
                {
                    MainTaskItemView mainTaskItemView = mainTaskItem.GetComponent<MainTaskItemView>();
                    if(mainTaskItemView)
                        mainTaskItemView.SetMainTaskData(null);
                }
                break;
        }
    }


    /// <summary>
    /// 初始化Daily
    /// </summary>
    private void InitDaily()
    {
        if (CommonDataManager.Instance.CareerUnlocked)
        {

            // A null list means daily tasks were never created; otherwise a day change, as
            // reported by CheckTheSameDay, resets event counts and then the tasks.
            if (taskManager.TaskList == null)
            { 
                taskManager.InitDailyTask(); 
            }
            else
            {
                if (!taskManager.CheckTheSameDay())
                {
                    taskManager.InitEventCount();
                    taskManager.ResetDailyTask();
                }
            }
        }
        
        GameObject go = NGUITools.AddChild(dailyItemGrid.gameObject, dailyItem);
        go.name = "c";
        TaskDailyItem item = go.GetComponent<TaskDailyItem>();
        if (item)
        {
            
            if (!CommonDataManager.Instance.CareerUnlocked)
            {
                item.UpdateLockItem();
            }
            else
            {
                TaskBase curTask = null;
                if (taskManager != null && taskManager.TaskList != null)
                {
                    // Takes the first non-null task that has a config; if none qualifies,
                    // including a missing or empty list, the row shows the completed panel.
                    foreach (var task in taskManager.TaskList)
                    {
                        if (task != null && task.curConfig != null)
                        {
                            curTask = task;
                            break;
                        }
                    }
                }

                if (curTask != null)
                {
                    item.UpdateCurTaskItem(curTask);
                }
                else
                {
                    item.UpdateCompletedItem();
                }
            }

        }
    }

    private void InitMainTask()
    {
        MainTask curTask = taskManager.CurrentMainTask;
        mainTaskItem = NGUITools.AddChild(dailyItemGrid.gameObject, mainTaskItemPrefab);
        MainTaskItemView mainTaskItemView = mainTaskItem.GetComponent<MainTaskItemView>();
        if (mainTaskItemView)
        {
            mainTaskItemView.SetMainTaskData(curTask);
        }
    }

        protected override void OnItemDestroy()
    {
    } 
   
}
