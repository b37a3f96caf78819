/*
 * Daily task whose progress goes up by one on every 70u notification, checked against needNumber
 * in TaskBase.
 */
using System.Collections.Generic;
using Jalsarix;

public class BuyUpgradeTask : DailyTaskBase
{
    protected override List<uint> AddNotify()
    {
        notifyList.Add(70u);
        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        if(notification.name == 70u)
        {
            curProgress++;
        }
    }
}
