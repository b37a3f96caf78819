/*
 * Shows a dialog that offers to raise one product to its next gild level for gold. The static
 * opener shows the window only if it is not already up, and passes the product id in context data.
 * InitWindow reads that id and looks up the config one level above the product's current level. It
 * fills both localized descriptions from that config and places the gold sign by language. Confirm
 * asks the gild manager to buy with gold. The reply either closes the dialog or sends the player
 * to the shop.
 */
using LINK.Tools;
using Logic.Localization;
using Jalsarix;
using UnityEngine;
using View.Feature.Gild;

public class EventGildDialog : PinWindowBase
{

    private const string GoldFormatKey = "EventGildDialog/WindowAnima/whitebackground/Desc1:119";
    private const string ProdutFormatKey = "EventGildDialog/WindowAnima/whitebackground/Desc2:120";

    [SerializeField]
    private GameObject _CloseBtn;
    [SerializeField]
    private GameObject _ConfirmBtn;
    [SerializeField]
    private UILabel _DescGold;
    [SerializeField]
    private UILabel _DescProduct;
    [SerializeField]
    private UIRect _goldSign;

    string productid;
    GildManager _GildManager;
    GildModel _GildModel;
    /// <summary>
    /// Does nothing while the window is already shown, so repeated calls never stack a second
    /// dialog or replace the pending product id.
    /// </summary>
    public static void ShowEventGildDialog(string productId)
    {
        if (!GameUIUtils.IsShowWindow(WindowID.WindowID_EventGildView))
        {
            WindowContextData_EventGild _data = new WindowContextData_EventGild(productId);
            ShowWindowData _WindowContextData = new ShowWindowData();
            _WindowContextData.contextData = _data;
            GameUIUtils.OnShowWindow(WindowID.WindowID_EventGildView, _WindowContextData);
        }
    }

    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        _GildManager = Singleton<InstanceManager>.Instance.GildManager;
        var contextData = baseWindowContextData as WindowContextData_EventGild;
        if (contextData != null)
        {
            productid = contextData.productId;

            int gildLevel = _GildManager.GildLevelOfProduct(productid);
            // Takes the config for the level after the current one; a product at gild level 2
            // shows the cost and profit of level 3.
            _GildModel = _GildManager.GildConfigAtLevel(gildLevel + 1);
            var productRuntimeData = Singleton<InstanceManager>.Instance.ProductManager.GetRuntimeProductDataByID(productid);
            int cost = _GildModel.cost;
            string strCost = cost.ToString();
            // A cost under 100 gets one trailing space, so 50 is shown as "50 " while 100 stays
            // "100".
            if (cost < 100)
            {
                strCost += " ";
            }
            //EventGildDialog/WindowAnima/whitebackground/Desc1:
            LocalizationUtil.ApplyLocalizationFormat(_DescGold, GoldFormatKey, strCost);
            //EventGildDialog/WindowAnima/whitebackground/Desc2:
            LocalizationUtil.ApplyLocalizationFormat(_DescProduct, ProdutFormatKey, LocalizationManager.Instance.GetLocalizationValue(productRuntimeData.DataConfig.localizationKey), _GildModel.profit);
            // The two layouts differ only in the third SetAnchor offset (134 for CN, 177
            // otherwise). The right anchor is set to the same value in both.
            if (LocalizationManager.Instance.CurLanguage == LanguageEnum.CN)
            {
                _goldSign.SetAnchor(_DescGold.gameObject, 100, 11, 134, 5);
                _goldSign.rightAnchor.Set(0, 177);
            }
            else
            {
                _goldSign.SetAnchor(_DescGold.gameObject, 100, 11, 177, 5);
                _goldSign.rightAnchor.Set(0, 177);
            }

            // Confirm is wired only when the context data was valid, so an empty dialog can still
            // be closed but never buys.
            UIEventListener.Get(_ConfirmBtn).onClick = OnClickConfirm;
        }

        // Close is wired outside the null check, so every dialog can be dismissed.
        UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
    }

    protected override void OnDestroyWindow()
    {

    }

    private void OnClickClose(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        GameUIUtils.OnCloseWindow(_WindowID, true);
    }
    private void OnClickConfirm(GameObject go)
    {
        // Without a product id, confirm just closes the dialog.
        if (!string.IsNullOrEmpty(productid))
        {


            // The result arrives through the callback. On success the purchase is logged and the
            // dialog closes. On failure the shop view opens and this dialog stays open behind it.
            _GildManager.BuyProductGildWithGold(productid, (buySuccess) =>
            {
                if (buySuccess)
                {
                    Singleton<EventLogger>.Instance.LogEventTotal("buy_props", "action", "gold_ticket", false);
                    GameUIUtils.OnCloseWindow(_WindowID, true);
                }
                else
                {
                    ShopUtil.ShowShopView(1, true);
                }
            });
        }
        else
        {
            GameUIUtils.OnCloseWindow(_WindowID, true);
        }
    }
}
