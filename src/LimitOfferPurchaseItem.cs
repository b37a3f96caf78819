/// <summary>
/// A limited-time offer of the store (iap config "limited_products").
/// </summary>
public class LimitOfferPurchaseItem : PurchaseItem
{
}
