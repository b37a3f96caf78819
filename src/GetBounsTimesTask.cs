/*
 * Daily task whose progress grows by one for each 110u notification, checked against needNumber by
 * TaskBase.
 */
using System.Collections.Generic;
using Jalsarix;

public class GetBounsTimesTask : DailyTaskBase
{
    protected override List<uint> AddNotify()
    {
        notifyList.Add(110u);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if(notification.name == 110u)
        {
            curProgress++;
        }
    }
}
