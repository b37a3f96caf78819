/*
 * An activity entry that opens the cash express window on click and adds one notification to those
 * its base class listens for.
 */
using System.Collections.Generic;
using UnityEngine;
using Jalsarix;

public class CashExpressItemView : BaseActivityItemView
{
    protected override void OnItemClick(GameObject obj)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        GameUIUtils.OnShowWindow(WindowID.WindowID_CashExpressView, null);
    }

    protected override List<uint> AddNotify()
    {
        // Charges received in the challenges window (90u, sent as it closes) fly to this entry.
        notifyList.Add(90u);
        return base.AddNotify();
    }

    protected override void HandleNoti(Notification notification)
    {
        base.HandleNoti(notification);
        if (notification.name == 90u)
        {
            // The first parameter is the count, passed as both numbers to the particle call.
            int number = (int)notification.param[0];
            Singleton<ManyMoneyManager>.Instance.ShowCashExpressWithParticleNum(number, number, transform.position);
        }
    }
}
