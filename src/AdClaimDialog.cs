/*
 * Shows a dialog that boosts an angel claim, paid for with either a video ad or diamonds, and
 * opens the reset animation window whenever it is destroyed. InitWindow reads the claim amount and
 * the diamond flag from the context params, wires the buttons and logs a show event. A finished
 * ad, reported by a VideoLoaded notification tagged "AdClaim", or a successful diamond payment
 * sets wathchVideo and closes the window. OnDestroyWindow then forwards the amount, the diamond
 * flag and wathchVideo to WindowID_AngelResetAnim, so closing without a boost still opens that
 * window with wathchVideo false.
 */
using Logic.Localization;
using Jalsarix;
using UnityEngine;

public class AdClaimDialog : PinWindowBase
{
    [SerializeField] private GameObject _CloseBtn;
    [SerializeField] private GameObject _ConfirmBtn;
    [SerializeField] private GameObject _GoldConfirmBtn;
    private BigNumber _AngelClaimNumber;
    private bool withDiamond;
    private bool wathchVideo;
    /// <summary>
    /// Diamond cost of the boost, checked and deducted in OnClickGoldConfirm.
    /// </summary>
    private const int GoldNum = 5;
    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        if (baseWindowContextData is WindowContextData_Params)
        {
            var dataParams = (baseWindowContextData as WindowContextData_Params).param as object[];
            // With fewer than two entries the fields keep their defaults: _AngelClaimNumber stays
            // null and withDiamond stays false.
            if (dataParams.Length >= 2)
            {
                _AngelClaimNumber = dataParams[0] as BigNumber;
                withDiamond = (bool)dataParams[1];
            }
        }
        UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
        // The ad handler is handed to AdFreeController.ApplyUserTypeTheme together with the remote
        // ad-free setting rather than bound directly to _ConfirmBtn.
        AdFreeController.ApplyUserTypeTheme(gameObject,Singleton<RemoteDataManager>.Instance.AdFreeControl,OnClickConfirm);
        UIEventListener.Get(_GoldConfirmBtn).onClick = OnClickGoldConfirm;
        Singleton<EventLogger>.Instance.LogEventTotal("extra_20_angel", "action", "show");
    }

    protected override void OnDestroyWindow()
    {
        var data = new ShowWindowData();
        WindowContextData_Params param = new WindowContextData_Params();
        // Order matters: AngelResetAnimView reads index 0 as a BigNumber and indexes 1 and 2 as
        // bools.
        param.param = new object[]{_AngelClaimNumber,withDiamond,wathchVideo};
        data.contextData = param;
        GameUIUtils.OnShowWindow(WindowID.WindowID_AngelResetAnim, data);
    }

    protected override System.Collections.Generic.List<uint> AddNotify()
    {
        notifyList.Add(NotifyTypes.VideoLoaded);
        return base.AddNotify();
    }

    protected override void HandleNoti(Notification notification)
    {
        switch (notification.name)
        {
            case NotifyTypes.VideoLoaded:
                // Only results tagged "AdClaim", the tag OnClickConfirm passes to ShowVideo,
                // belong to this dialog; video results for other tags are ignored.
                if (notification.param[0] != null)
                {
                    var param = notification.param[0].ToString();
                    if (param == "AdClaim")
                    {
                        wathchVideo = true;
                        GameUIUtils.OnCloseWindow(_WindowID);
                    }
                }
                break;
        }
    }

    private void OnClickGoldConfirm(GameObject go)
    {
        SoundManager.Instance.playButtonClip();
        if (MonoSingleton<CurrencyManager>.Instance.HasEnoughDiamond(GoldNum))
        {
            // The outcome arrives through the callback, and the window closes only on success, so
            // a failed deduction leaves the dialog open.
            MonoSingleton<CurrencyManager>.Instance.MinusUserDiamond("extra_20_angel", GoldNum, (succ) =>
            {
                if (succ)
                {
                    SoundManager.Instance.playShopClip();
                    Singleton<EventLogger>.Instance.LogEventTotal("extra_20_angel", "action", "click_gold");
                    Singleton<EventLogger>.Instance.LogEventTotal("buy_props", "action", "extra_20_angel");
                    wathchVideo = true;
                    GameUIUtils.OnCloseWindow(_WindowID);       
                }
            });
        }
        else
        {
            // Without enough diamonds the shop opens and this dialog stays up.
            ShopUtil.ShowShopView(1, true);
            
        }
    }

    private void OnClickConfirm(GameObject go)
    {
        // The window does not close here; it waits for the matching VideoLoaded notification.
        Singleton<AdRewardManager>.Instance.ShowVideo("AdClaim");
        Singleton<EventLogger>.Instance.LogEventTotal("extra_20_angel", "action", "click_ad");
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.Instance.playButtonClip();
        GameUIUtils.OnCloseWindow(_WindowID);
    }
}
