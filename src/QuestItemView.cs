/*
 * Activity button that plays the click sound and opens the unlock window unless it is already
 * showing.
 */
using UnityEngine;

public class QuestItemView : BaseActivityItemView
{
    protected override void OnItemClick(GameObject obj)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        if(!Jalsarix.GameUIUtils.IsShowWindow(Jalsarix.WindowID.WindowID_UnlockView))
            Jalsarix.GameUIUtils.OnShowWindow(Jalsarix.WindowID.WindowID_UnlockView, null);
    }
}
