/*
 * Daily task adding the count in param[1] of every 11u notification, whatever product param[0]
 * names; 5 then 2 gives 7.
 */
using System.Collections.Generic;
using Jalsarix;

public class ProductExpandAccumulativeTask : DailyTaskBase
{
    protected override List<uint> AddNotify()
    {
        notifyList.Add(11u);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if(notification.name == 11u)
        {
            curProgress += (int)notification.param[1];
        }

    }
}
