/// <summary>
/// The store products that the main view reacts to when notification 50 reports them bought.
/// </summary>
public enum PurchaseProductId
{
    SNEAKY_OFFER,
    CHRISTMAS_CAKE,
    DAILY_OFFER
}
