/*
 * Activity button for the speed-up bonus that opens its window and shows the bonus time left,
 * refreshed from Update about once a second.
 */
using UnityEngine;
using Jalsarix;

public class SpeedUpItemView : BaseActivityItemView {
	#region fields

	[SerializeField]
	private UILabel timeLabel;
	#endregion
	#region properties
	private	BonusManager bonusManager {
		get { return Singleton<InstanceManager>.Instance.BonusManager; }
	}
	#endregion
    protected override void OnItemClick (GameObject obj)
	{
        // Guide status 5 is cleared and the guide finished both before and after the window opens.
        Jalsarix.Singleton<CommonDataManager>.Instance.setActivityGuideStatus (5, false);
        OnFinishGuide();
        GameUIUtils.OnShowWindow (WindowID.WindowID_SpeedUpView,null);
        Jalsarix.Singleton<CommonDataManager>.Instance.setActivityGuideStatus (5, false);
        OnFinishGuide();
	}
	private float time;

	public override void InitView (ActivityItem item)
	{
		base.InitView (item);
		time = Time.time;
		UpdateTimeView ();
	}
	void Update () {
		// Compares game time with the last refresh; the first refresh happens in InitView.
		if(Time.time - time >= 1f)
		{
			time = Time.time;
			UpdateTimeView();
		}
	}

    private void UpdateTimeView()
	{
		// With no time left, the label shows a localized text looked up by key instead of a
		// countdown.
		if (bonusManager.SpeedUpLeftTimeLength > 0)
			timeLabel.text = GameUtility.GetTimeStr (bonusManager.SpeedUpLeftTimeLength);
		else
			timeLabel.text = MonoSingleton<Logic.Localization.LocalizationManager>.Instance.GetLocalizationValue("SpeedUpView/WindowAnima/Title/TitleLabel:333");
	}

}
