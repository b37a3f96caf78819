/*
 * Shows one festival offer and lets the player buy it or close the window. InitWindow stores the
 * offer, fills the price label from a localized format string and binds both buttons. Buy then
 * sends that offer's product id to PurchaseManager, and close shuts this window by its id, each
 * after the button sound.
 */
using Logic.Localization;
using Jalsarix;
using UnityEngine;

/// <summary>
/// The Christmas offer window: the festival offer of the iap config with its price, bought in the
/// store.
/// </summary>
public class XmasOfferView : PinWindowBase
{
	[SerializeField]
	private GameObject _CloseBtn;

	[SerializeField]
	private GameObject _BuyBtn;

	[SerializeField]
	private UILabel _PriceLabel;

	private FestivalOffer offer;

	protected override void InitWindow(BaseWindowContextData baseWindowContextData)
	{
		// Only the first entry is used, so the price shown and the id bought both come from it.
		offer = Singleton<RemoteDataManager>.Instance.FestivalProducts[0];
		_PriceLabel.text = string.Format(LocalizationManager.Instance.GetLocalizationValue("iap_unit:1025"), offer.price);
		UIEventListener.Get(_BuyBtn).onClick = OnClickBuy;
		UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
	}

	private void OnClickBuy(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		MonoSingleton<PurchaseManager>.Instance.OnPurchaseClicked(offer.product_id);
	}

	private void OnClickClose(GameObject go)
	{
		Singleton<SoundManager>.Instance.playButtonClip();
		GameUIUtils.OnCloseWindow(_WindowID, true);
	}

	protected override void OnDestroyWindow()
	{
	}
}
