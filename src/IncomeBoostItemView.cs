/*
 * Shows one purchasable income boost tier. Init displays its price, rate and icon. When the tier
 * is locked, Init hides the buy button and shows a lock label with the rate that must be bought
 * first. A purchase goes through ShopManager when the player can afford it; otherwise the shop
 * view opens if diamond purchase items exist. A successful purchase records the highest rate
 * bought and sends notification 155, and on that notification each item unlocks itself once the
 * recorded maximum reaches its unlock rate.
 */
using System.Collections.Generic;
using Jalsarix;
using UnityEngine;

public class IncomeBoostItemView : PinItemViewBase
{
	[SerializeField]
	private GameObject _BuyButton;

	[SerializeField]
	private GameObject _FlowLight;

	[SerializeField]
	private UILabel _Price;

	[SerializeField]
	private UILabel _Name;

	[SerializeField]
	private UISprite _Icon;

	[SerializeField]
	private Transform _LockTag;

	[SerializeField]
	private UILabel _LockLabel;

	/// <summary>
	/// Filled with the unlock rate for the lock label.
	/// </summary>
	private const string Boost_Unlock_Format = "购买收益x{0}后解锁";

	private const string Boost_Format = "收益x{0}";

	private PropViewModel propViewModel;

	/// <summary>
	/// The rate that the highest bought rate must reach; it is 0 for tiers that start unlocked.
	/// </summary>
	private int _unlockRate = 0;

	public void Init(PropViewModel propViewModel, int index, bool unlock = true, int unlockRate = 0)
	{
		this.propViewModel = propViewModel;
		_Price.text = propViewModel.price.ToString();
		_Name.text = string.Format(Boost_Format, propViewModel.rate);
		// Icon sprites are numbered from 1, so index 0 gives "IncomeBoost_Icon1".
		_Icon.spriteName = "IncomeBoost_Icon" + (index + 1);
		RefreshUnlockTag(unlock, unlockRate);
		_BuyButton.SetActive(unlock);
		// Kept for the comparison in HandleNoti.
		_unlockRate = unlockRate;
		UIEventListener.Get(_BuyButton).onClick = OnClickBuy;
	}

	private void OnClickBuy(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		ShopManager instance = Singleton<ShopManager>.Instance;
		if (instance.IsCanAfford(propViewModel.price))
		{
			instance.BuyPropsProducts(propViewModel, delegate(bool bought)
			{
				if (bought)
				{
					Singleton<SoundManager>.Instance.playShopClip();
					Singleton<EventLogger>.Instance.LogEventTotal("buy_boost_from", "action", $"x{propViewModel.rate}_from_main", isSpecial: false);
					instance.ShowBuySuccessfulPanel(propViewModel);
					// The highest rate bought is kept. Notification 155 then lets every item
					// recheck its lock against it.
					Jalsarix.Singleton<LevelDataManager>.Instance.MaxIncomeBoostBuyNum = Mathf.Max(Jalsarix.Singleton<LevelDataManager>.Instance.MaxIncomeBoostBuyNum, propViewModel.rate);
					NotificationManager.Instance.SendNotification(155u);
				}
			});
		}
		else if (Singleton<RemoteDataManager>.Instance.DiamondPurchaseItems != null)
		{
			// Reached only when the price is unaffordable and diamond purchase items have loaded.
			ShopUtil.ShowShopView(1, true);
		}
	}

	protected override void OnItemDestroy()
	{
	}

	protected override void OnItemStart()
	{
	}

	protected override List<uint> AddNotify()
	{
		notifyList.Add(155u);
		return base.AddNotify();
	}

	protected override void HandleNoti(Notification notification)
	{
		uint name = notification.name;
		if (name != 155)
		{
			return;
		}
		// For example, with an unlock rate of 5, a recorded maximum of 5 unlocks the item and 3
		// keeps it locked. The check only ever unlocks, and it never locks an item again.
		if (Jalsarix.Singleton<LevelDataManager>.Instance.MaxIncomeBoostBuyNum >= _unlockRate)
		{
			_BuyButton.SetActive(value: true);
			RefreshUnlockTag(unlock: true, 0);
		}
	}

	private void RefreshUnlockTag(bool unlock, int unlockRate)
	{
		// The flow light shows only on unlocked items, and the lock tag only on locked ones.
		_LockTag.gameObject.SetActive(!unlock);
		_FlowLight.SetActive(unlock);
		if (!unlock)
		{
			_LockLabel.text = string.Format(Boost_Unlock_Format, unlockRate);
		}
	}
}
