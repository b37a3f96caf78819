/// <summary>
/// A diamond pack of the gem shop (iap config "diamond_products").
/// </summary>
public class DiamondPurchaseItem : PurchaseItem
{
}
