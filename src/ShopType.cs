/// <summary>
/// The tab a shop opens on; ShopUtil.ShowShopView takes it as the int source code.
/// </summary>
public static class ShopType
{
    public const int COIN_PACKAGE = 0;
}
