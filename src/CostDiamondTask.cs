/*
 * Daily task adding the integer in param[0] of each 73u notification, so amounts 30 then 20 give
 * progress 50.
 */
using System.Collections.Generic;
using Jalsarix;

public class CostDiamondTask : DailyTaskBase
{
    protected override List<uint> AddNotify()
    {
        notifyList.Add(73u);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if(notification.name == 73u)
        {
            int subNum = (int)notification.param[0];
            curProgress += subNum;
        }
    }
}
