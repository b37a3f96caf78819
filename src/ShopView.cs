using System.Collections.Generic;
using Jalsarix;
using UnityEngine;

/// <summary>
/// The diamond shop: a row for each diamond pack of the iap config (its diamonds and price), a tap
/// on a row buys the pack in the store; its cash express entry shows the charges left.
/// </summary>
public class ShopView : PinWindowBase
{
	[SerializeField]
	private GameObject _CloseBtn;

	[SerializeField]
	private UIGrid _Grid;

	[SerializeField]
	private GameObject _ItemPrefab;

	[SerializeField]
	private GameObject _CashExpressItem;

	[SerializeField]
	private UILabel _CashExpressNum;

	protected override void InitWindow(BaseWindowContextData baseWindowContextData)
	{
		// From is where the shop was opened: 0 the bottom bar, 1 the diamond counter or a spend that
		// fell short of diamonds, 5 the career screen.
		int from = ((WindowContextData_ShowShopView)baseWindowContextData).From;
		Singleton<EventLogger>.Instance.LogEventTotal("show_shop", "action", from.ToString());
		// Without the remote config (offline) there are no packs to list.
		foreach (DiamondPurchaseItem pack in Singleton<RemoteDataManager>.Instance.DiamondPurchaseItems ?? new DiamondPurchaseItem[0])
		{
			GameObject item = NGUITools.AddChild(_Grid.gameObject, _ItemPrefab);
			item.transform.Find("Diamond").GetComponent<UILabel>().text = "x" + pack.diamond;
			item.transform.Find("Price").GetComponent<UILabel>().text = pack.price;
			string productId = pack.product_id;
			UIEventListener.Get(item).onClick = go =>
			{
				Singleton<SoundManager>.Instance.playButtonClip();
				MonoSingleton<PurchaseManager>.Instance.OnPurchaseClicked(productId);
			};
		}
		_Grid.Reposition();
		RefreshCashExpressNum();
		UIEventListener.Get(_CashExpressItem).onClick = OnClickCashExpress;
		UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
	}

	protected override List<uint> AddNotify()
	{
		notifyList.Add(NotificationID.NOTIFY_UPGRADE_CASH_EXPRESS_DIAMOND_TIMES_UPGRADE);
		notifyList.Add(NotificationID.NOTIFY_CASH_EXPRESS_NUM_CHANGED);
		return base.AddNotify();
	}

	protected override void HandleNoti(Notification notification)
	{
		base.HandleNoti(notification);
		switch (notification.name)
		{
			case NotificationID.NOTIFY_UPGRADE_CASH_EXPRESS_DIAMOND_TIMES_UPGRADE:
				RefreshCashExpressNum();
				break;
			case NotificationID.NOTIFY_CASH_EXPRESS_NUM_CHANGED:
				// The earnings a charge paid, shown by the cash particle window.
				GameUIUtils.OnShowWindow(WindowID.WindowID_CashPartical);
				NotificationManager.Instance.SendNotification(NotifyTypes.ShowScoreNumberEffect, notification.param[0]);
				break;
		}
	}

	private void RefreshCashExpressNum()
	{
		_CashExpressNum.text = "x" + Singleton<CashExpressManager>.Instance.CashExpressFrequency;
	}

	/// <summary>
	/// The cash express entry: a tap uses a charge (AddExpressMoney); with none left it offers more.
	/// </summary>
	private void OnClickCashExpress(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		if (Singleton<CashExpressManager>.Instance.ShouldShowExpressCashView())
		{
			GameUIUtils.OnShowWindow(WindowID.WindowID_CashExpressView);
		}
		else
		{
			Singleton<CashExpressManager>.Instance.AddExpressMoney();
		}
	}

	private void OnClickClose(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		GameUIUtils.OnCloseWindow(WindowID.WindowID_ShopView, true);
	}

	protected override void OnDestroyWindow()
	{
	}
}
