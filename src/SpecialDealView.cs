/*
 * Shows the daily special-deal offer held by DailyOfferManager: fills the price, discount,
 * skip-day, income-boost and diamond labels, stamps the offer's activation time and counts down to
 * local midnight. The Get button passes the offer's product id to DailyOfferManager.OnClickBuy.
 * When a purchaseSuccess notification for that same id arrives, the window logs the purchase,
 * closes and sends notification 50. Show, click and buy events are logged under names that depend
 * on whether the player is on a persistent map, an event map or the main game, with the opening
 * source as the action name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Logic.Localization;
using Jalsarix;
using UnityEngine;

public class SpecialDealView : PinWindowBase
{
	[SerializeField] GameObject _CloseBtn ;
	[SerializeField] GameObject _GetBtn ;
	[SerializeField] UILabel _IncomeBoostTitleLabel;
	[SerializeField] UILabel _IncomeBosstDesLabel;
	[SerializeField] UILabel _SkipDayTitle;
	[SerializeField] UILabel _SkipDayDesc1;
	[SerializeField] UILabel _SkipDayDesc2;
	[SerializeField] UILabel _CutDownLabel;
	[SerializeField] UILabel _GoldAngelDesc;
	[SerializeField] UILabel _offLabel;
	[SerializeField] UILabel _oriPirceLabel;
	[SerializeField] UILabel _priceLabel;
	[SerializeField] UILabel _DiamondLabel;
	[SerializeField] UIGrid _ProductsGrid;
	[SerializeField] GameObject[] _ProductsObj;
	/// <summary>
	/// Index in _ProductsObj of the gold-angel item, which InitView removes when the deal doesn't
	/// offer it.
	/// </summary>
	private const int GOLD_ANGEL_PRODUCT_INDEX = 1;

	/// <summary>
	/// A purchase of either id sets the CommonDataManager flag in BuySuccess.
	/// </summary>
	private const string ANDROID_PRODUCT_ID = "com.obvabex.tbc.dailydeal04";
	private const string IOS_PRODUCT_ID = "com.galtevel.tbc.limitedoffer2";
	
	/// <summary>
	/// Seconds left until local midnight, counted down by CutDown.
	/// </summary>
	private double leftTime;
	private string actionName;
	/// <summary>
	/// One cached wait object reused for every tick.
	/// </summary>
	private WaitForSeconds wait1s = new WaitForSeconds(1);

	/// <summary>
	/// These properties are read live on each access, so they reflect the managers' current state.
	/// </summary>
	private bool hasBird
	{
		get { return InstanceManager.Instance.AngelManager.HasGoldBonus();}
	}
	private DailyBuyModel dailyBuy
	{
		get { return dailyOfferManager.dailyBuy; }
	} 
	private DailyOfferManager dailyOfferManager
	{
		get { return MonoSingleton<DailyOfferManager>.Instance; }
	} 
	
	/// <summary>
	/// InitView and AcitveTime run before the action name is set. The context must be
	/// WindowContextData_Params, whose param is cast to an int source code.
	/// </summary>
	protected override void InitWindow (BaseWindowContextData baseWindowContextData)
	{
		InitView();
		AcitveTime();
		var param = baseWindowContextData as WindowContextData_Params;
		InitActionName((int) param.param);
		// Show event name: a persistent map gets its map id appended, while an event map and the
		// main game get fixed names.
		if (MonoSingleton<LevelManager>.Instance.isPersistenceMap)
		{
			Singleton<EventLogger>.Instance.LogEventTotal("show_special_deal_map"+Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceEventMapId, actionName, dailyBuy.productID.ToString(), true);
		}
		else if (MonoSingleton<LevelManager>.Instance.isEventMap)
		{
			Singleton<EventLogger>.Instance.LogEventTotal("show_special_deal_event", actionName, string.Empty + dailyBuy.productID, true);
		}
		else
		{
			Singleton<EventLogger>.Instance.LogEventTotal("show_special_deal", actionName, string.Empty+dailyBuy.productID, true);
		}
		UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
		UIEventListener.Get(_GetBtn).onClick = OnClickGetButton;
	}

	/// <summary>
	/// Maps the opening source to a log action: 4 gives main, 1 gives gold, 3 gives shop, and any
	/// other value, such as 2, stays "action".
	/// </summary>
	private void InitActionName(int source)
	{
		actionName = "action";
		if (source == 4)
			actionName = "main";
		else if (source == 1)
			actionName = "gold";
		else if (source == 3)
			actionName = "shop";
	}

	/// <summary>
	/// This only starts the purchase and logs the click; the result arrives later through
	/// purchaseSuccess.
	/// </summary>
	private void OnClickGetButton(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		MonoSingleton<DailyOfferManager>.Instance.OnClickBuy(dailyBuy.productID);
		if (MonoSingleton<LevelManager>.Instance.IsMapLevel)
		{
			if (MonoSingleton<LevelManager>.Instance.isPersistenceMap)
			{
				Singleton<EventLogger>.Instance.LogEventTotal("click_special_deal_map" + Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceEventMapId, actionName, dailyBuy.productID.ToString(), true);
			}
			else
			{
				Singleton<EventLogger>.Instance.LogEventTotal("click_special_deal_event", actionName, string.Empty + dailyBuy.productID, true);
			}
		}
		else
		{
			Singleton<EventLogger>.Instance.LogEventTotal("click_special_deal", actionName, string.Empty + dailyBuy.productID, true);
		}
	}

	/// <summary>
	/// Registers three notifications without calling the base; HandleNoti acts only on
	/// purchaseSuccess.
	/// </summary>
	protected override List<uint> AddNotify ()
	{	
		notifyList.Add (NotificationNames.ReviseProductPrice);
		notifyList.Add (NotificationNames.RefreshProductPrice);
		notifyList.Add (NotificationNames.purchaseSuccess);
		return notifyList;
	}

	protected override void HandleNoti (Notification notification)
	{
		var key = notification.name;
		switch (key)
		{
			case NotificationNames.purchaseSuccess:				
				BuySuccess(notification.param[0].ToString());
				break;
		}
	}

	/// <summary>
	/// Successes for other products are ignored. The window is closed before notification 50 goes
	/// out.
	/// </summary>
	private  void BuySuccess(string productid)
	{
		if(dailyBuy.productID.Equals(productid))
		{
			if (MonoSingleton<LevelManager>.Instance.IsMapLevel)
			{
				if (MonoSingleton<LevelManager>.Instance.isPersistenceMap)
				{
					Singleton<EventLogger>.Instance.LogEventTotal("buy_special_success_map" + Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceEventMapId, actionName, dailyBuy.productID.ToString(), true);
				}
				else
				{
					Singleton<EventLogger>.Instance.LogEventTotal("buy_special_success_event", actionName, dailyBuy.productID.ToString(), true);
				}
			}
			else
			{
				Singleton<EventLogger>.Instance.LogEventTotal("buy_special_success", actionName, dailyBuy.productID.ToString(), true);
			}
			GameUIUtils.OnCloseWindow(_WindowID, true);
			if (productid == ANDROID_PRODUCT_ID || productid == IOS_PRODUCT_ID)
			{
				Jalsarix.Singleton<CommonDataManager>.Instance.IsBuy19_99DailyOffer = true;
			}
			// The activity column checks again; DAILY_OFFER is neither a finished guide nor the angel
			// update (1) that other listeners of 50 take it for.
			NotificationManager.Instance.SendNotification(50u, (int)PurchaseProductId.DAILY_OFFER);
		}
	}

	/// <summary>
	/// Each time the window opens, stamps the offer as activated now in UTC seconds and saves it.
	/// Example: opened at 22:30 local time, leftTime is 5400 seconds.
	/// </summary>
	private void	AcitveTime()
	{	
		dailyBuy.activeTime = TimeUtils.GetLocalUTCSeconds();
		leftTime = (DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
		StartCoroutine(CutDown());
		dailyOfferManager.Save();
	}

	private void InitView()
	{
		_offLabel.text = dailyBuy.discount;
		_oriPirceLabel.text = string.Format(LocalizationManager.Instance.GetLocalizationValue("iap_unit:1025"), dailyBuy.primePrice);
		_priceLabel.text = string.Format(LocalizationManager.Instance.GetLocalizationValue("iap_unit:1025"), dailyBuy.price);
		var height = 240;
		// The angel item is offered only when the player has no gold bonus yet and the deal
		// includes one. In that case items are 172 high with 190 cells; otherwise the angel item
		// is destroyed and the rest use 240 and 250.
		if (!hasBird && dailyBuy.twtBird != 0)
		{
			height = 172;
			_ProductsGrid.cellHeight = 190;
			_ProductsGrid.transform.localPosition = new Vector2(0, 70f);
			// Percent format multiplies by 100 and keeps up to two decimals: 0.25 becomes 25% and
			// 0.125 becomes 12.5%.
			var bonusValue = string.Format("{0:0.##%}", Singleton<ShopManager>.Instance.GoldenAngelBonus);
			_GoldAngelDesc.text = string.Format(
				LocalizationManager.Instance.GetLocalizationValue(
					"SpecialDealView/WindowAnima/Bg/ProductsPanel/Grid/AngelItem/Labels/GoldAngelDesc:301"),
				bonusValue);
		}
		else
		{
			height = 240;
			_ProductsGrid.cellHeight = 250;
			_ProductsGrid.transform.localPosition = new Vector2(0, 33f);
			NGUITools.Destroy(_ProductsObj[GOLD_ANGEL_PRODUCT_INDEX]);
		}

		foreach (var obj in _ProductsObj)
		{
			var sprite = obj.GetComponent<UISprite>();
			sprite.height = height;
			sprite.MakePixelPerfect();
		}
		_ProductsGrid.Reposition();
		// Zero or negative cash days count as 1 and use the singular texts. For example, 3 days
		// fills the plural texts with 3 and with the earnings for 3 days.
		var dayNum = Math.Max(dailyBuy.instantCashDay, 1);
		if (dayNum <= 1)
		{
			_SkipDayTitle.text = LocalizationManager.Instance.GetLocalizationValue ("skip:1026");
			_SkipDayDesc1.text = LocalizationManager.Instance.GetLocalizationValue ("skip:1027");
		} 
		else
		{
			_SkipDayTitle.text = string.Format(LocalizationManager.Instance.GetLocalizationValue ("skip:1028"), dayNum);
			_SkipDayDesc1.text = string.Format(LocalizationManager.Instance.GetLocalizationValue ("skip:1029"), dayNum);
		}
		_SkipDayDesc2.text = string.Format(LocalizationManager.Instance.GetLocalizationValue ("skip:1030"), CalculateMoneyUtil.GetEarnedNumberByDays(dayNum));
		_IncomeBoostTitleLabel.text = string.Format(LocalizationManager.Instance.GetLocalizationValue("gift_bonus:1031"), dailyBuy.incomeBoostRate);
		_DiamondLabel.text = "x"+dailyOfferManager.GetCurRewardDiamond();
		// The income-boost description is replaced only under the new income-boost version, with a
		// separate text for the event level.
		if(Singleton<Logic.Group.GroupCategroyHelper>.Instance.IsNewVersionIncomeBoost()){
	        if(MonoSingleton<LevelManager>.Instance.CurrentLevelId == LevelId.level_event)
	        {   
				_IncomeBosstDesLabel.text = LocalizationManager.Instance.GetLocalizationValue("IncomeBoostView/WindowAnima/description:1002");   
	        }   
	        else   
	        {   
				_IncomeBosstDesLabel.text = LocalizationManager.Instance.GetLocalizationValue("IncomeBoostView/WindowAnima/description:1032");   
	        }   
		}
	}

	private void OnClickClose(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		GameUIUtils.OnCloseWindow(_WindowID, true);
	}
	
	protected override void OnDestroyWindow ()
	{
	}

	/// <summary>
	/// Ticks once a second and stops after leftTime falls below 0; for example, 0.4 is shown once
	/// more, becomes -0.6 and the loop ends.
	/// </summary>
	IEnumerator CutDown()
	{
		while (leftTime >= 0)
		{
			_CutDownLabel.text = TimeUtils.GetTimeFormat(leftTime);
			yield return wait1s;
			leftTime -= 1;
		}
	}
}
