using Jalsarix;
using UnityEngine;

/// <summary>
/// The diamond shop: a row for each diamond pack of the iap config (its diamonds and price), a tap
/// on a row buys the pack in the store.
/// </summary>
public class ShopView : PinWindowBase
{
	[SerializeField]
	private GameObject _CloseBtn;

	[SerializeField]
	private UIGrid _Grid;

	[SerializeField]
	private GameObject _ItemPrefab;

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
		UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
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
