/*
 * Daily task that counts each 72u notification as one unit of progress toward needNumber in
 * TaskBase.
 */
using System.Collections.Generic;
using Jalsarix;

public class GoldSlotTask : DailyTaskBase
{

    protected override List<uint> AddNotify()
    {
        notifyList.Add(72u);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if(notification.name == 72u)
        {
            curProgress ++;
        }
    }

}
