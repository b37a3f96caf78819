using System.Collections.Generic;
using LitJson;

/// <summary>
/// The store products of the remote iap_config section, one array a section; a section the config
/// leaves out stays null. Every product listed is a consumable of the store, keyed by its id with its
/// price text; the ones of "subscription_products" are subscriptions.
/// </summary>
public class IAPConfig : IIAPConfig
{
	private List<string> subscriptionItems = new List<string>();
	private Dictionary<string, string> consumableItems = new Dictionary<string, string>();

	public DiamondPurchaseItem[] DiamondPurchaseItems { get; private set; }
	public LimitOfferPurchaseItem[] mLimitedProducts { get; private set; }
	public FestivalOffer[] FestivalOffer { get; private set; }
	public PurchaseItem[] mDialProducts { get; private set; }
	public PurchaseItem[] mWearProducts { get; private set; }
	public DailyOffer[] mDailyOffer { get; private set; }

	public override List<string> SubscriptionItems { get { return subscriptionItems; } }
	public override Dictionary<string, string> ConsumableItems { get { return consumableItems; } }

	public IAPConfig(string iapConfig) : base(iapConfig)
	{
		JsonData data = JsonMapper.ToObject(iapConfig);
		DiamondPurchaseItems = ReadConsumables<DiamondPurchaseItem>(data, "diamond_products");
		mLimitedProducts = ReadConsumables<LimitOfferPurchaseItem>(data, "limited_products");
		FestivalOffer = ReadConsumables<FestivalOffer>(data, "festival_offer");
		mDialProducts = ReadConsumables<PurchaseItem>(data, "dial_products");
		mWearProducts = ReadConsumables<PurchaseItem>(data, "wear_products");
		mDailyOffer = ReadConsumables<DailyOffer>(data, "daily_offer");
		if (data.ContainsKey("subscription_products"))
		{
			foreach (PurchaseItem item in JsonMapper.ToObject<PurchaseItem[]>(data["subscription_products"].ToJson()))
			{
				subscriptionItems.Add(item.product_id);
			}
		}
	}

	private T[] ReadConsumables<T>(JsonData data, string key) where T : PurchaseItem
	{
		if (!data.ContainsKey(key))
		{
			return null;
		}
		T[] items = JsonMapper.ToObject<T[]>(data[key].ToJson());
		foreach (T item in items)
		{
			consumableItems[item.product_id] = item.price;
		}
		return items;
	}
}
