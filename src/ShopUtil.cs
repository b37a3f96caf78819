using Jalsarix;

public static class ShopUtil
{
    /// <summary>
    /// Opens the shop, telling it where it was opened from (a ShopType or a source code).
    /// </summary>
    public static void ShowShopView(int from)
    {
        WindowContextData_ShowShopView contextData = new WindowContextData_ShowShopView();
        contextData.From = from;
        ShowWindowData showWindowData = new ShowWindowData();
        showWindowData.contextData = contextData;
        GameUIUtils.OnShowWindow(WindowID.WindowID_ShopView, showWindowData);
    }
}
