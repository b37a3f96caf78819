/*
 * Activity button that leaves a map level for level_1, then clears activity guide status 99 and
 * finishes the guide.
 */
using UnityEngine;

public class ReturnItemView : BaseActivityItemView
{
	protected override void OnItemClick(GameObject obj)
	{
		if(MonoSingleton<LevelManager>.Instance.IsMapLevel)
			MonoSingleton<LevelManager>.Instance.SwitchLevel(LevelId.level_1);
		Jalsarix.Singleton<Jalsarix.CommonDataManager>.Instance.setActivityGuideStatus(99, false);
		OnFinishGuide();
	}
}
