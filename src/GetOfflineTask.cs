/*
 * Daily task adding one to progress for every 69u notification; TaskBase checks it against
 * needNumber afterwards.
 */
using System.Collections.Generic;
using Jalsarix;

public class GetOfflineTask : DailyTaskBase
{
    protected override List<uint> AddNotify()
    {
        notifyList.Add(69u);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if(notification.name == 69u)
        {
            curProgress++;
        }
    }
}
