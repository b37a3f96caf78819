/*
 * Daily task whose progress rises by one for each 71u notification, checked against needNumber by
 * TaskBase.
 */
using System.Collections.Generic;
using Jalsarix;

public class AchieveTask : DailyTaskBase
{
    protected override List<uint> AddNotify()
    {
        notifyList.Add(71u);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if(notification.name == 71u)
        {
            curProgress ++;
        }
    }
}
