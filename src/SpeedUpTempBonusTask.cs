/*
 * Daily task converting param[0] seconds from each 77u notification to whole hours by integer
 * division, so 7200 adds 2.
 */
using System.Collections.Generic;
using Jalsarix;

public class SpeedUpTempBonusTask : DailyTaskBase
{
    protected override List<uint> AddNotify()
    {
        notifyList.Add(77u);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if(notification.name == 77u)
        {
            int timeNum = (int)notification.param[0];
            int hourNum = timeNum / 3600;
            curProgress += hourNum;
        }
    }
}
