using UnityEngine;
using Jalsarix;

public class CashExpressItemView : BaseActivityItemView
{
    protected override void OnItemClick(GameObject obj)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        GameUIUtils.OnShowWindow(WindowID.WindowID_CashExpressView, null);
    }
}
