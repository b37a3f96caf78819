/*
 * Shows a money amount effect for a fixed 3.5 seconds, updating its label from
 * ShowScoreNumberEffect notifications while open, and then closes itself.
 */
using System.Collections;
using System.Collections.Generic;
using Jalsarix;
using UnityEngine;

public class CashParticalView : PinWindowBase
{
    [SerializeField] UILabel _MoneyLabel;
    [SerializeField] UIRect _MoneySign;
    
    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        StartCoroutine(ShowParticle());
    }

    protected override void OnDestroyWindow()
    {

    }

    protected override List<uint> AddNotify()
    {
        notifyList.Add(NotifyTypes.ShowScoreNumberEffect);
        return base.AddNotify();
    }

    protected override void HandleNoti(Notification notification)
    {
        base.HandleNoti(notification);
        switch (notification.name)
        {
            case NotifyTypes.ShowScoreNumberEffect:
                var number = notification.param[0] as BigNumber;
                // A null or non-BigNumber parameter leaves the label unchanged.
                if (number != null) _MoneyLabel.text = number.Get3LengthNum();
                break;
            default:
            break;
        }
    }

    IEnumerator ShowParticle()
    {
        // The window closes after this delay whether or not any amount arrived.
        yield return new WaitForSeconds(3.5f);
        GameUIUtils.OnCloseWindow(WindowID.WindowID_CashPartical);
    }
}
