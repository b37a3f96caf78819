/// <summary>
/// A diamond pack of the gem shop (iap config "diamond_products").
/// </summary>
public class DiamondPurchaseItem : PurchaseItem
{
	/// <summary>The diamonds the pack adds.</summary>
	public int diamond;
}
