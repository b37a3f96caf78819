/*
 * Daily task counting one unit of progress per 74u notification, compared with needNumber by
 * TaskBase.
 */
using System.Collections.Generic;
using Jalsarix;

public class FreeBonusTask : DailyTaskBase
{
    protected override List<uint> AddNotify()
    {
        notifyList.Add(74u);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if(notification.name == 74u)
        {
            curProgress ++;
        }
    }
}
