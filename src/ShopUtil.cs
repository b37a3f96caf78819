using Jalsarix;

public static class ShopUtil
{
    /// <summary>
    /// Opens the shop, telling it where it was opened from (a ShopType or a source code).
    /// forceReset rebuilds a shop that is already open (a purchase that fell short of diamonds).
    /// </summary>
    public static void ShowShopView(int from = ShopType.COIN_PACKAGE, bool forceReset = false)
    {
        WindowContextData_ShowShopView contextData = new WindowContextData_ShowShopView();
        contextData.From = from;
        ShowWindowData showWindowData = new ShowWindowData();
        showWindowData.contextData = contextData;
        showWindowData.forceResetWindow = forceReset;
        GameUIUtils.OnShowWindow(WindowID.WindowID_ShopView, showWindowData);
    }
}
