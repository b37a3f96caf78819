/*
 * Activity button that plays the click sound, opens the slot window, clears activity guide status
 * 0 and finishes the guide.
 */
using UnityEngine;
using Jalsarix;

public class SlotItemView : BaseActivityItemView {
	protected override void OnItemClick (GameObject obj)
	{
		Singleton<SoundManager>.Instance.playButtonClip ();
		GameUIUtils.OnShowWindow (WindowID.WindowID_SlotView,null);
		Jalsarix.Singleton<CommonDataManager>.Instance.setActivityGuideStatus (0, false);
		OnFinishGuide ();
	}
}
