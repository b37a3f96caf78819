/*
 * Income boost window. On open it uses the event background on map levels, sets the caption and
 * description, and adds one IncomeBoostItemView for each entry in ShopManager's
 * IncomeBoostViewList, deciding for each tier whether it is locked. The total multiplier label is
 * refreshed at open and on PROPCOUNT_CHANGED. A coroutine waits one frame, then resets the scroll
 * view and enables scrolling only in the new version.
 */
using Logic.Group;
using Logic.Localization;
using Jalsarix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IncomeBoostView : PinWindowBase
{
	[SerializeField]
	private UITexture background;

	[SerializeField]
	private UIGrid _Grid;

	[SerializeField]
	private UILabel _TotalMultiplier;

	[SerializeField]
	private GameObject _CloseBtn;

	[SerializeField]
	private GameObject _ItemPrefab;

	[SerializeField]
	private UIScrollView IncomeBoostItemSV;

	[SerializeField]
	private UILabel _description;

	[SerializeField]
	private UILabel _boostLabel;

	protected override void InitWindow(BaseWindowContextData baseWindowContextData)
	{
		if (MonoSingleton<LevelManager>.Instance.IsMapLevel)
		{
			background.material = Singleton<AssetBundleManager>.Instance.EventBundleModel.EventBackground;
		}
		_boostLabel.text = ((MonoSingleton<LocalizationManager>.Instance.CurLanguage == LanguageEnum.CN) ? "增长" : "Boost");
		RefreshDescription();
		int count = Singleton<ShopManager>.Instance.IncomeBoostViewList.Count;
		// Read once here; items unlocked by a later purchase update themselves through
		// notification 155.
		int maxIncomeBoostBuyNum = Jalsarix.Singleton<LevelDataManager>.Instance.MaxIncomeBoostBuyNum;
		bool isNewVersion = Singleton<GroupCategroyHelper>.Instance.IsNewVersionIncomeBoost();
		for (int i = 0; i < count; i++)
		{
			PropViewModel model = Singleton<ShopManager>.Instance.IncomeBoostViewList[i];
			GameObject item = NGUITools.AddChild(_Grid.gameObject, _ItemPrefab);
			bool unlock = true;
			// Only in the new version, only the last two tiers can be locked, and the first tier
			// never is. For example, with count 5, tier 3 unlocks when the maximum bought reaches
			// tier 2's rate, and tier 4 when it reaches tier 3's rate. With count 2, only tier 1
			// is checked.
			if (isNewVersion && i > 0 && i >= count - 2)
			{
				PropViewModel propViewModel = Singleton<ShopManager>.Instance.IncomeBoostViewList[i - 1];
				unlock = (maxIncomeBoostBuyNum >= propViewModel.rate);
			}
			// A locked tier needs the previous tier's rate; this needs i > 0, which the lock
			// condition above already guarantees.
			int unlockRate = unlock ? 0 : Singleton<ShopManager>.Instance.IncomeBoostViewList[i - 1].rate;
			item.GetComponent<IncomeBoostItemView>().Init(model, i, unlock, unlockRate);
		}
		RefreshMultiplier();
		Singleton<EventLogger>.Instance.LogEventTotal("show_income_boost", "action", "show", false);
		UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
		StartCoroutine(DelayResetScrollView());
	}

	private IEnumerator DelayResetScrollView()
	{
		yield return null;
		if (IncomeBoostItemSV != null)
		{
			IncomeBoostItemSV.ResetPosition();
			// Outside the new version the scroll view stays disabled after the reset.
			IncomeBoostItemSV.enabled = Singleton<GroupCategroyHelper>.Instance.IsNewVersionIncomeBoost();
		}
	}

	private void RefreshMultiplier()
	{
		_TotalMultiplier.text = "x" + Singleton<InstanceManager>.Instance.BonusManager.IncomeBoostNumStr;
	}

	protected override List<uint> AddNotify()
	{
		notifyList.Add(UINotifyCenter.UIMessageIdConstants.PROPCOUNT_CHANGED);
		return base.AddNotify();
	}

	protected override void HandleNoti(Notification notification)
	{
		base.HandleNoti(notification);
		if (notification.name == UINotifyCenter.UIMessageIdConstants.PROPCOUNT_CHANGED)
		{
			RefreshMultiplier();
		}
	}

	protected override void OnDestroyWindow()
	{
	}

	private void OnClickClose(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		GameUIUtils.OnCloseWindow(WindowID.WindowID_IncomeBoost, true);
	}

	private void RefreshDescription()
	{
		// Outside the new version the description keeps the text it already has.
		if (Singleton<GroupCategroyHelper>.Instance.IsNewVersionIncomeBoost())
		{
			// Event levels use a separate description key.
			if (MonoSingleton<LevelManager>.Instance.CurrentLevelId == LevelId.level_event)
			{
				LocalizationUtil.ApplyLocalization(_description, "IncomeBoostView/WindowAnima/description:1002");
			}
			else
			{
				LocalizationUtil.ApplyLocalization(_description, "IncomeBoostView/WindowAnima/description:184");
			}
		}
	}
}
