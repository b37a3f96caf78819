/*
 * Shows the current income boost multiplier as "x" followed by BonusManager's string, and opens
 * the income boost window on a tap unless that window is already showing. The label is found at
 * start and is rewritten each time PROPCOUNT_CHANGED arrives.
 */
using System.Collections.Generic;
using Jalsarix;
using Jalsarix.GlobalExpression;
using UnityEngine;

public class IncomeBoostDisplayView : PinItemViewBase
{
	private UILabel Boost_Num_Label;

	protected override void OnItemDestroy()
	{
	}

	protected override void OnItemStart()
	{
		// Depends on the prefab's child order: the third child must carry the UILabel.
		Boost_Num_Label = base.transform.GetChild(2).GetComponent<UILabel>();
		UpdateView();
		UIEventListener.Get(base.gameObject).onClick = OnClickDisplay;
	}

	private void OnClickDisplay(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		if (!GameUIUtils.IsShowWindow(WindowID.WindowID_IncomeBoost))
		{
			GameUIUtils.OnShowWindow(WindowID.WindowID_IncomeBoost, null);
		}
	}

	protected override List<uint> AddNotify()
	{
		// The id is added before the base list is returned so that the base registers it. UpdateView
		// runs whenever it arrives.
		notifyList.Add(UINotifyCenter.UIMessageIdConstants.PROPCOUNT_CHANGED);
		return base.AddNotify();
	}

	protected override void HandleNoti(Notification notification)
	{
		base.HandleNoti(notification);
		if (notification.name == UINotifyCenter.UIMessageIdConstants.PROPCOUNT_CHANGED)
		{
			UpdateView();
		}
	}

	private void UpdateView()
	{
		Boost_Num_Label.text = "x" + Singleton<InstanceManager>.Instance.BonusManager.IncomeBoostNumStr;
	}
}
