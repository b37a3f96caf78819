/// <summary>
/// One store product of the iap config: its store id and the price text the store shows ("$0.99").
/// </summary>
public class PurchaseItem
{
	public string product_id;
	public string price;
}
