/*
 * Daily task adding whole hours from the seconds in param[0] of each 76u notification; 5400 adds 1
 * and 3599 adds 0.
 */
using System.Collections.Generic;
using Jalsarix;

public class RevenueTempBonusTask : DailyTaskBase
{
    protected override List<uint> AddNotify()
    {
        notifyList.Add(76u);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if(notification.name == 76u)
        {
            int timeNum = (int)notification.param[0];
            int hourNum = timeNum / 3600;
            curProgress += hourNum;
        }
    }
}
