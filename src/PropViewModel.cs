/// <summary>
/// A shop prop as the shop shows it. The main view only passes it on to
/// ShopManager.ShowBuySuccessfulPanel; its fields come with the shop.
/// </summary>
public class PropViewModel
{
}
