using System.Collections.Generic;
using UnityEngine;
using Jalsarix;

/// <summary>
/// Keeps a column of activity entries in step with its checkers: an entry is made when its checker
/// says it should show and removed when it says it should not. The checks run when a subclass asks
/// and at least every nextUpdateTime seconds.
/// </summary>
public abstract class BaseActivityFactory : PinItemViewBase
{
    /// <summary>
    /// The entry prefab of each ActivityType, indexed by its value.
    /// </summary>
    [SerializeField]
    private GameObject[] _ActivityItemPrefabs;

    /// <summary>
    /// Holds the entries. Each entry's name starts with its checker's place in _ActivityCheckers
    /// ("03_SpeedUp"), so a grid sorted by name shows them in that order.
    /// </summary>
    [SerializeField]
    private UIGrid _Grid;

    protected List<IActivityChecker> _ActivityCheckers = new List<IActivityChecker>();

    /// <summary>
    /// Seconds between two periodic checks.
    /// </summary>
    protected float nextUpdateTime;

    private float lastCheckTime;

    private List<ActivityItem> activityItems = new List<ActivityItem>();

    protected override void OnItemStart()
    {
        InitActivityData();
    }

    protected override void OnItemDestroy()
    {
    }

    /// <summary>
    /// Subclasses fill _ActivityCheckers after calling this.
    /// </summary>
    protected virtual void InitActivityData()
    {
        _ActivityCheckers.Clear();
    }

    void Update()
    {
        if (Time.time - lastCheckTime >= nextUpdateTime)
        {
            CheckActivityState();
        }
    }

    protected void CheckActivityState()
    {
        lastCheckTime = Time.time;
        for (int i = 0; i < _ActivityCheckers.Count; i++)
        {
            IActivityChecker checker = _ActivityCheckers[i];
            bool isShowing = IsActive(checker.ActivityType);
            bool shouldShow = checker.Unlocked && checker.ShouldShow(isShowing);
            if (shouldShow && !isShowing)
            {
                CreateActivity(checker.ActivityType, i);
            }
            else if (!shouldShow && isShowing)
            {
                DisableActivity(checker.ActivityType);
            }
        }
        _Grid.Reposition();
    }

    private void CreateActivity(ActivityType activityType, int order)
    {
        GameObject go = NGUITools.AddChild(_Grid.gameObject, _ActivityItemPrefabs[(int)activityType]);
        go.name = order.ToString("D2") + "_" + activityType;
        ActivityItem item = new ActivityItem();
        item.activityType = activityType;
        item.itemView = go.GetComponent<BaseActivityItemView>();
        activityItems.Add(item);
        item.itemView.InitView(item);
    }

    private ActivityItem GetActivityItem(ActivityType activityType)
    {
        return activityItems.Find(item => item.activityType == activityType);
    }

    protected bool IsActive(ActivityType activityType)
    {
        return GetActivityItem(activityType) != null;
    }

    protected void DisableActivity(ActivityType activityType)
    {
        ActivityItem item = GetActivityItem(activityType);
        if (item == null)
        {
            return;
        }
        activityItems.Remove(item);
        NGUITools.Destroy(item.itemView.gameObject);
        _Grid.Reposition();
    }

    /// <summary>
    /// The world position of the entry, or zero when the activity is not shown.
    /// </summary>
    protected Vector3 GetActivityPos(ActivityType activityType)
    {
        ActivityItem item = GetActivityItem(activityType);
        return item != null ? item.itemView.transform.position : Vector3.zero;
    }

    protected override List<uint> AddNotify()
    {
        notifyList.Add(NotificationDefine.REMOVE_SNEAKYOFFER);
        notifyList.Add(NotificationDefine.REMOVE_XMASOFFER);
        return base.AddNotify();
    }

    /// <summary>
    /// A bought offer leaves the column for as long as this view lives: its checker goes too, so
    /// the periodic check does not bring it back.
    /// </summary>
    protected override void HandleNoti(Notification notification)
    {
        base.HandleNoti(notification);
        switch (notification.name)
        {
            case NotificationDefine.REMOVE_SNEAKYOFFER:
                RemoveActivity(ActivityType.DailyOffer);
                break;
            case NotificationDefine.REMOVE_XMASOFFER:
                RemoveActivity(ActivityType.XmasOffer);
                break;
        }
    }

    private void RemoveActivity(ActivityType activityType)
    {
        _ActivityCheckers.RemoveAll(checker => checker.ActivityType == activityType);
        DisableActivity(activityType);
    }
}
