/*
 * Daily task adding one to progress for each 27u notification, compared with needNumber by
 * TaskBase.
 */
using System.Collections.Generic;
using Jalsarix;

public class WatchVideoTask : DailyTaskBase
{
    protected override List<uint> AddNotify()
    {
        notifyList.Add(27u);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if (notification.name == 27u)
        {
            curProgress++;
        }
    }
}
