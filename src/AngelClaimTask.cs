/*
 * Daily task that adds one to its progress per 12u notification; TaskBase then compares it with
 * needNumber.
 */
using System.Collections.Generic;
using Jalsarix;

public class AngelClaimTask : DailyTaskBase
{

    protected override List<uint> AddNotify()
    {
        notifyList.Add(12u);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if(notification.name == 12u)
        {
            curProgress++;
        }
    }
}
