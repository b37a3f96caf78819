/// <summary>
/// A festival offer of the store (iap config "festival_offer").
/// </summary>
public class FestivalOffer : PurchaseItem
{
}
