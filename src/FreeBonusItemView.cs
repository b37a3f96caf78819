/*
 * An activity entry whose click plays the button sound and opens the free bonus window.
 */
using UnityEngine;
using Jalsarix;

public class FreeBonusItemView : BaseActivityItemView
{
    protected override void OnItemClick(GameObject obj)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        GameUIUtils.OnShowWindow(WindowID.WindowID_FreeBonusView, null);
    }
}
