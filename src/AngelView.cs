/*
 * Fills the window's labels from AngelManager and BonusManager when it opens and wires its three
 * buttons. Both claim buttons go through HasAngelToClaim first, which opens the not-enough window
 * itself when there are no current angels. The plain claim opens the claim dialog at once. The
 * diamond claim first spends the angel-reset price from the pay-shortcut table, and it opens the
 * dialog only when that spend reports success.
 */
using Jalsarix;
using UnityEngine;

/// <summary>
/// The angel investors: those held, those a claim would give now and the profit each adds. A claim
/// opens the claim dialog; one paid with the angel-reset shortcut's diamonds keeps the map. With
/// nothing to claim, the not-enough toast shows instead.
/// </summary>
public class AngelView : PinWindowBase
{
    [SerializeField] private GameObject _CloseBtn;
    [SerializeField] private GameObject _ClaimBtn;
    [SerializeField] private GameObject _DiamondClaimBtn;
    [SerializeField] private UILabel _DiamondPriceLabel;
    [SerializeField] private UILabel _TotalAngelLabel;
    [SerializeField] private UILabel _CurrentAngelLabel;
    [SerializeField] private UILabel _BonusLabel;
    [SerializeField] private GameObject _NormalAngelIcon;
    [SerializeField] private GameObject _GoldenAngelIcon;

    private const string TotalAngelFormatKey = "AngelView/_TotalAngelLabel:1067";
    private const string CurrentAngelFormatKey = "AngelView/_CurrentAngelLabel:1068";
    private const string BonusFormatKey = "AngelView/_BonusLabel:1069";

    /// <summary>
    /// Read once in InitWindow and used for both the label and the spend, so the price shown is the
    /// price charged.
    /// </summary>
    private int _DiamondPrice;

    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        AngelManager angelManager = Singleton<InstanceManager>.Instance.AngelManager;
        LocalizationUtil.ApplyLocalizationFormat(_TotalAngelLabel, TotalAngelFormatKey, angelManager.TotalClaimedAngel.AngelNumber());
        LocalizationUtil.ApplyLocalizationFormat(_CurrentAngelLabel, CurrentAngelFormatKey, angelManager.CurrentAngel.AngelNumber());
        // The markup is a share per angel: 0.02 shows as 2.
        LocalizationUtil.ApplyLocalizationFormat(_BonusLabel, BonusFormatKey, (Singleton<InstanceManager>.Instance.BonusManager.angel_markup * 100).ToString("G6"));
        // Exactly one of the two icons shows, chosen by the gold bonus.
        _NormalAngelIcon.SetActive(!angelManager.HasGoldBonus());
        _GoldenAngelIcon.SetActive(angelManager.HasGoldBonus());

        _DiamondPrice = MonoSingleton<CSVModelControllerCenter>.Instance.GetController<PayShortcutModelController>(CSVModelControllerEnum.PayShortcutModelController).GetPayShortcutNum(PayShortcutType.AngleReset);
        _DiamondPriceLabel.text = _DiamondPrice.ToString();

        UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
        UIEventListener.Get(_ClaimBtn).onClick = OnClickClaim;
        UIEventListener.Get(_DiamondClaimBtn).onClick = OnClickDiamondClaim;
    }

    protected override void OnDestroyWindow()
    {
    }

    private void OnClickClaim(GameObject go)
    {
        SoundManager.Instance.playButtonClip();
        if (HasAngelToClaim())
        {
            // The angel guide's claim step (107002) waits for this view's claim.
            NotificationManager.Instance.SendNotification(NotificationDefine.kGuideStepClick, (int)_WindowID);
            ShowClaimDialog(false);
        }
    }

    private void OnClickDiamondClaim(GameObject go)
    {
        SoundManager.Instance.playButtonClip();
        if (!HasAngelToClaim())
        {
            return;
        }
        // Short of diamonds, the shop opens instead and nothing is spent.
        if (MonoSingleton<CurrencyManager>.Instance.HasEnoughDiamond(_DiamondPrice))
        {
            // The dialog opens inside the callback and only on success; a false answer leaves this
            // window open.
            MonoSingleton<CurrencyManager>.Instance.MinusUserDiamond("angel_reset", _DiamondPrice, (succ) =>
            {
                if (succ)
                {
                    ShowClaimDialog(true);
                }
            });
        }
        else
        {
            ShopUtil.ShowShopView(1, true);
        }
    }

    /// <summary>
    /// Shows the not-enough window as a side effect, so neither caller has to.
    /// </summary>
    private bool HasAngelToClaim()
    {
        if (Singleton<InstanceManager>.Instance.AngelManager.CurrentAngel.isZero())
        {
            GameUIUtils.OnShowWindow(WindowID.WindowID_AngelNotEnoughtView);
            return false;
        }
        return true;
    }

    private void ShowClaimDialog(bool withDiamond)
    {
        var data = new ShowWindowData();
        WindowContextData_Params param = new WindowContextData_Params();
        // The dialog receives the current angel count and whether diamonds paid for the claim, in
        // that order.
        param.param = new object[]{Singleton<InstanceManager>.Instance.AngelManager.CurrentAngel, withDiamond};
        data.contextData = param;
        GameUIUtils.OnCloseWindow(_WindowID);
        GameUIUtils.OnShowWindow(WindowID.WindowID_AdClaimDialog, data);
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.Instance.playButtonClip();
        GameUIUtils.OnCloseWindow(_WindowID);
    }
}
