using UnityEngine;
using Jalsarix;

/// <summary>
/// An entry of the main view's activity column. The factory calls InitView as soon as it has made
/// the entry; a click on the entry goes to OnItemClick.
/// </summary>
public abstract class BaseActivityItemView : PinItemViewBase
{
    protected ActivityItem activityItem;

    public virtual void InitView(ActivityItem item)
    {
        activityItem = item;
        UIEventListener.Get(gameObject).onClick = OnItemClick;
    }

    protected abstract void OnItemClick(GameObject obj);

    /// <summary>
    /// Tells the main view that the guide pointing at this entry is over, so the column is checked
    /// again.
    /// </summary>
    protected void OnFinishGuide()
    {
        NotificationManager.Instance.SendNotification(NotificationDefine.NOTI_GUIDE_MAIN_COMPLETE);
    }

    protected override void OnItemStart()
    {
    }

    protected override void OnItemDestroy()
    {
    }
}
