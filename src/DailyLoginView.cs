/*
 * Builds the daily login panel from LoginRewardManager's DayLoginModel list. Every entry but the
 * last becomes a DailyLoginRewardItemView in the grid, and the last entry drives a separate
 * final-day block that holds two reward views. Notification 131 runs the same setup again on the
 * views that already exist and creates no new ones. Tapping the final-day block claims it through
 * the manager, updates the two views and the block's background, mask and effect, then opens the
 * reward window with both rewards.
 */
using System.Collections.Generic;
using Logic.Localization;
using Jalsarix;
using UnityEngine;

public class DailyLoginView : PinItemViewBase
{
	[SerializeField]
	private GameObject LoginItemPrefab;

	[SerializeField]
	private UIGrid LoginItemGrid;

	[SerializeField]
	private GameObject SevenDayRoot;

	[SerializeField]
	private UISprite ItemBg;

	[SerializeField]
	private DailyLoginRewardItemView SevenDayReward1;

	[SerializeField]
	private DailyLoginRewardItemView SevenDayReward2;

	[SerializeField]
	private UILabel Day7Title;

	[SerializeField]
	private Transform SevenDayRewardMask;

	[SerializeField]
	private GameObject CanReceivedEffect;

	private const string NoReceivedItemBg = "Task_SevenDay_1";

	private const string CanReceivedItemBg = "Task_SevenDay_3";

	/// <summary>
	/// The final day's model, always taken from the last list entry.
	/// </summary>
	private DayLoginModel sevenDayLoginModel;

	/// <summary>
	/// Both final-day rewards, handed together to the reward window on a claim.
	/// </summary>
	private LoginReward[] SevenDayLoginRewards;

	/// <summary>
	/// One view per list entry except the last, in list order, so view i matches dayLoginModel[i].
	/// </summary>
	private List<DailyLoginRewardItemView> loginItemViews;

	protected override void OnItemStart()
	{
		List<DayLoginModel> dayLoginModel = Singleton<LoginRewardManager>.Instance.DayLoginModel;
		if (dayLoginModel != null)
		{
			// For example, Count 7 gives six grid items for indices 0 to 5, and index 6 becomes
			// the final-day block.
			loginItemViews = new List<DailyLoginRewardItemView>(dayLoginModel.Count - 1);
			for (int i = 0; i < dayLoginModel.Count - 1; i++)
			{
				GameObject item = NGUITools.AddChild(LoginItemGrid.gameObject, LoginItemPrefab);
				DailyLoginRewardItemView itemView = item.GetComponent<DailyLoginRewardItemView>();
				itemView.Init(dayLoginModel[i]);
				loginItemViews.Add(itemView);
			}
			sevenDayLoginModel = dayLoginModel[dayLoginModel.Count - 1];
			InitSevenDayItem();
		}
		GameUIUtils.AdjustItemPanelSortOder(base.gameObject);
		UIEventListener.Get(SevenDayRoot).onClick = OnSevenDayClick;
	}

	protected override void OnItemDestroy()
	{
	}

	private void InitSevenDayItem()
	{
		// The block is filled only when the final entry has exactly two rewards; otherwise it
		// stays as it was.
		if (sevenDayLoginModel != null && sevenDayLoginModel.LoginRewardsConfig != null && sevenDayLoginModel.LoginRewardsConfig.rewards.Length == 2)
		{
			// Init(LoginReward) does not set day, so it is set here; RefreshReceivedState compares
			// it with LOGIN_DAY_NUM.
			SevenDayReward1.day = 7;
			SevenDayReward2.day = 7;
			// Uses the same localization key as the day labels on the item cards, formatted with
			// 7.
			LocalizationUtil.ApplyLocalizationFormat(Day7Title, "LoginView/SevenDayRewardRoot/SevenDay/Label:198", 7);
			SevenDayLoginRewards = sevenDayLoginModel.LoginRewardsConfig.rewards;
			SevenDayReward1.Init(sevenDayLoginModel.LoginRewardsConfig.rewards[0]);
			SevenDayReward2.Init(sevenDayLoginModel.LoginRewardsConfig.rewards[1]);
			SevenDayReward1.RefreshReceivedState(sevenDayLoginModel.ReceivedState);
			SevenDayReward2.RefreshReceivedState(sevenDayLoginModel.ReceivedState);
			RefreshSevenDayState(sevenDayLoginModel.ReceivedState);
		}
	}

	protected override List<uint> AddNotify()
	{
		// Registers notification 131, which HandleNoti answers by refreshing every view.
		notifyList.Add(131u);
		return notifyList;
	}

	protected override void HandleNoti(Notification notification)
	{
		uint name = notification.name;
		if (name != 131)
		{
			return;
		}
		RefreshLoginView();
	}

	private void RefreshLoginView()
	{
		List<DayLoginModel> dayLoginModel = Singleton<LoginRewardManager>.Instance.DayLoginModel;
		if (dayLoginModel != null)
		{
			if (loginItemViews != null)
			{
				// If the list has shrunk, views past Count - 1 are left unchanged.
				for (int i = 0; i < loginItemViews.Count; i++)
				{
					if (i < dayLoginModel.Count - 1)
					{
						loginItemViews[i].Init(dayLoginModel[i]);
					}
				}
			}
			sevenDayLoginModel = dayLoginModel[dayLoginModel.Count - 1];
			InitSevenDayItem();
		}
	}

	private void OnSevenDayClick(GameObject go)
	{
		if (sevenDayLoginModel != null)
		{
			// The claim is keyed by the final entry's configured day, not by the fixed 7 given to
			// the two views.
			bool received = Singleton<LoginRewardManager>.Instance.TryReceivedLoginReward(sevenDayLoginModel.LoginRewardsConfig.day);
			if (received)
			{
				Singleton<EventLogger>.Instance.LogEventTotal("daily_login", "action", sevenDayLoginModel.LoginRewardsConfig.day.ToString(), false);
				Singleton<SoundManager>.Instance.playAchieveClip();
				SevenDayReward1.RefreshReceivedState(sevenDayLoginModel.ReceivedState);
				SevenDayReward2.RefreshReceivedState(sevenDayLoginModel.ReceivedState);
				// The block is set to AlreadyReceived directly, while the two reward views re-read
				// the model's state.
				RefreshSevenDayState(LoginRewardReceivedState.AlreadyReceived);
				WindowContextData_RewardView contextData_RewardView = new WindowContextData_RewardView(SevenDayLoginRewards);
				ShowWindowData showWindowData = new ShowWindowData();
				showWindowData.contextData = contextData_RewardView;
				GameUIUtils.OnShowWindow(WindowID.WindowID_TaskRewardView, showWindowData);
			}
		}
	}

	private void RefreshSevenDayState(LoginRewardReceivedState state)
	{
		if (ItemBg != null)
		{
			ItemBg.spriteName = ((state == LoginRewardReceivedState.CanReceived) ? CanReceivedItemBg : NoReceivedItemBg);
		}
		if (SevenDayRewardMask != null)
		{
			SevenDayRewardMask.gameObject.SetActive(state == LoginRewardReceivedState.AlreadyReceived);
		}
		if (CanReceivedEffect != null)
		{
			CanReceivedEffect.SetActive(state == LoginRewardReceivedState.CanReceived);
		}
	}
}
