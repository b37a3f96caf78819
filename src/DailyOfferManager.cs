using LitJson;
using UnityEngine;

/// <summary>
/// The daily special offer: the first daily offer of the iap config, kept in saved data with the time
/// it was first shown, and bought in the store by its product id.
/// </summary>
public class DailyOfferManager : MonoSingleton<DailyOfferManager>
{
	private const string SAVE_KEY = "DailyBuyModel";

	private DailyBuyModel _dailyBuy;

	/// <summary>
	/// The saved offer while the config still offers the same product; otherwise a fresh copy of the
	/// config's offer. Only read once the iap config has daily offers (DailyOfferChecker).
	/// </summary>
	public DailyBuyModel dailyBuy
	{
		get
		{
			DailyOffer offer = Singleton<RemoteDataManager>.Instance.mDailyOffer[0];
			if (_dailyBuy == null)
			{
				string saved = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
				if (!string.IsNullOrEmpty(saved))
				{
					_dailyBuy = JsonMapper.ToObject<DailyBuyModel>(saved);
				}
			}
			if (_dailyBuy == null || _dailyBuy.productID != offer.product_id)
			{
				_dailyBuy = new DailyBuyModel(offer);
			}
			return _dailyBuy;
		}
	}

	/// <summary>
	/// The diamonds the offer gives when bought.
	/// </summary>
	public int GetCurRewardDiamond()
	{
		return dailyBuy.diamond;
	}

	public void OnClickBuy(string productId)
	{
		MonoSingleton<PurchaseManager>.Instance.OnPurchaseClicked(productId);
	}

	public void Save()
	{
		PlayerPrefs.SetString(SAVE_KEY, JsonMapper.ToJson(dailyBuy));
	}
}
