/*
 * Shows one day's login reward as a card and lets the player claim it. Init(DayLoginModel) sets
 * the day label, the amount and icon of the first configured reward, and the claim state;
 * RefreshReceivedState then swaps backgrounds and shows or hides the mask, received mark and
 * effect. A tap asks LoginRewardManager to claim the reward for the stored day. On success it logs
 * the claim, plays a sound, marks the card received and opens the task reward window with the
 * card's reward. The day field is set by Init(DayLoginModel) or directly by the caller, and both
 * the claim and the background choice read it.
 */
using Logic.Localization;
using Jalsarix;
using UnityEngine;

public class DailyLoginRewardItemView : PinItemViewBase
{
	[SerializeField]
	private UISprite ItemBg;

	[SerializeField]
	private UISprite IconBg;

	[SerializeField]
	private UILabel dayLabel;

	[SerializeField]
	private UISprite Icon;

	[SerializeField]
	private UILabel num;

	[SerializeField]
	private Transform Mask;

	[SerializeField]
	private Transform HaveReceivedTrans;

	[SerializeField]
	private GameObject CanReceivedEffect;

	private const string NoReceivedItemBg = "Task_Card_Other1";

	private const string NoReceivedIconBg = "Task_Card_Other2";

	private const string CanReceivedItemBg = "Task_Card_Today1";

	private const string CanReceivedIconBg = "Task_Card_Today2";

	private const string SevenNoReceivedItemBg = "Task_SevenDay_2";

	private const string SevenCanReceivedItemBg = "Task_SevenDay_4";

	private const string GOLD = "Congratulations_Icon_5";

	private const string CASHEXPRESS = "Congratulations_Icon_4";

	private const string BOTTOMPROP = "Congratulations_Icon_1";

	private const string GILD = "Congratulations_Icon_6";

	private const string DAY_FORMAT_KEY = "LoginView/SevenDayRewardRoot/SevenDay/Label:198";

	/// <summary>
	/// Key for the claim request, and compared with LOGIN_DAY_NUM to pick the larger background;
	/// callers that use Init(LoginReward) must set it themselves.
	/// </summary>
	[HideInInspector]
	public int day;

	/// <summary>
	/// Reward passed to the reward window after a successful claim; when set through
	/// Init(DayLoginModel) it is only the first configured reward.
	/// </summary>
	private LoginReward loginReward;

	protected override void OnItemStart()
	{
		UIEventListener.Get(base.gameObject).onClick = OnClickLoginReward;
	}

	protected override void OnItemDestroy()
	{
	}

	public void Init(DayLoginModel reward)
	{
		if (reward != null)
		{
			// Set before RefreshReceivedState below, because the background choice there depends
			// on the day.
			day = reward.LoginRewardsConfig.day;
			if (dayLabel != null)
			{
				LocalizationUtil.ApplyLocalizationFormat(dayLabel, DAY_FORMAT_KEY, reward.LoginRewardsConfig.dayStr);
			}
			// A null or empty rewards array leaves the amount, the icon and loginReward as they
			// were.
			if (reward.LoginRewardsConfig.rewards != null && reward.LoginRewardsConfig.rewards.Length >= 1)
			{
				loginReward = reward.LoginRewardsConfig.rewards[0];
				Init(loginReward);
			}
			RefreshReceivedState(reward.ReceivedState);
		}
	}

	public void Init(LoginReward reward)
	{
		loginReward = reward;
		if (reward != null)
		{
			if (reward.type == LoginRewardManager.TYPE_INSTANT_MONEY)
			{
				// Instant money shows a localized text in place of a count.
				num.text = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue("ShopView/WindowAnima/Top/FreeReward/1day:257");
			}
			else
			{
				// For example, num 500 gives "x500".
				num.text = "x" + reward.num;
			}
			RefreshIcon(reward.type);
		}
	}

	private void RefreshIcon(int type)
	{
		// Any type not listed keeps the previous sprite.
		switch (type)
		{
		case LoginRewardManager.TYPE_GOLD:
			Icon.spriteName = GOLD;
			break;
		case LoginRewardManager.TYPE_CASH_EXPRESS:
			Icon.spriteName = CASHEXPRESS;
			break;
		case LoginRewardManager.TYPE_INSTANT_MONEY:
			Icon.spriteName = BOTTOMPROP;
			break;
		case LoginRewardManager.TYPE_GILD_CURRENY:
			Icon.spriteName = GILD;
			break;
		}
	}

	public void RefreshReceivedState(LoginRewardReceivedState state)
	{
		// Each visual part is optional, and a null reference is simply skipped.
		if (Mask != null)
		{
			Mask.gameObject.SetActive(state == LoginRewardReceivedState.AlreadyReceived);
		}
		if (HaveReceivedTrans != null)
		{
			HaveReceivedTrans.gameObject.SetActive(state == LoginRewardReceivedState.AlreadyReceived);
		}
		if (ItemBg != null)
		{
			// The card for LOGIN_DAY_NUM uses its own pair of background sprites; all other days
			// share the regular pair.
			if (day == LoginRewardManager.LOGIN_DAY_NUM)
			{
				ItemBg.spriteName = ((state == LoginRewardReceivedState.CanReceived) ? SevenCanReceivedItemBg : SevenNoReceivedItemBg);
			}
			else
			{
				ItemBg.spriteName = ((state == LoginRewardReceivedState.CanReceived) ? CanReceivedItemBg : NoReceivedItemBg);
			}
		}
		if (IconBg != null)
		{
			IconBg.spriteName = ((state == LoginRewardReceivedState.CanReceived) ? CanReceivedIconBg : NoReceivedIconBg);
		}
		if (CanReceivedEffect != null)
		{
			CanReceivedEffect.SetActive(state == LoginRewardReceivedState.CanReceived);
		}
	}

	private void OnClickLoginReward(GameObject go)
	{
		// Returns false when the claim is refused, and then the card stays as it is.
		bool received = Singleton<LoginRewardManager>.Instance.TryReceivedLoginReward(day);
		if (received)
		{
			Singleton<EventLogger>.Instance.LogEventTotal("daily_login", "action", day.ToString(), false);
			Singleton<SoundManager>.Instance.playAchieveClip();
			// The card is set to AlreadyReceived directly instead of reading the state back from
			// the manager.
			RefreshReceivedState(LoginRewardReceivedState.AlreadyReceived);
			WindowContextData_RewardView contextData_RewardView = new WindowContextData_RewardView(loginReward);
			ShowWindowData showWindowData = new ShowWindowData();
			showWindowData.contextData = contextData_RewardView;
			GameUIUtils.OnShowWindow(WindowID.WindowID_TaskRewardView, showWindowData);
		}
	}
}
