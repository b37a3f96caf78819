/// <summary>
/// A daily special offer as the iap config sends it ("daily_offer"); DailyBuyModel copies it.
/// </summary>
public class DailyOffer : PurchaseItem
{
	public int rate_value;
	public int diamond;
	public int instant_cash;
	public int income_boost;
	public int sunglasses;
	public int twt_bird;
	public int reward_diamonds;
	public int reward_cash;
	public string discount;
	public string prime_price;
	public int order_id;
}
