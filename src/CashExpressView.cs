/*
 * Offers the cash express boost, free once during a guide step and otherwise for diamonds.
 * InitWindow checks guide step 105001 to choose between the free and paid confirm buttons and the
 * multiplier shown, 2 for the free one or the model's frequency otherwise. It then fills the
 * description with the model's hours and the price with its diamond cost, and places the prize
 * icon per language. The free button applies the guide version, finishes step 105001 and closes,
 * while the paid button closes only when CashExpressManager invokes its callback.
 */
using Logic.Localization;
using Jalsarix;
using UnityEngine;

public class CashExpressView : PinWindowBase
{
    [SerializeField] UILabel _Description;
    [SerializeField] private UILabel _PriceLabel;
    [SerializeField] private UILabel _ContentTitle;
    [SerializeField] private UILabel _PrizeNumber;
    [SerializeField] GameObject _ConfirmBtn;
    [SerializeField] GameObject _FreeConfirmBtn;
    [SerializeField] GameObject _CloseBtn;
    [SerializeField] private UISprite PrizeIcon;

    private const string DescFormatKey = "CashExpressView/WindowAnima/Background/ForePanel/Desciption:50";
    private const string DescTitleFormatKey = "CashExpressView/WindowAnima/Background/ForePanel/Content_Title:49";
    /// <summary>
    /// Multiplier text, so a frequency of 3 is shown as "x3".
    /// </summary>
    private const string PrizeFormat = "x{0}";
    
    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        
        // Until guide step 105001 is finished, the free button replaces the paid one.
        var HasFreeShowed = Singleton<GuideManager>.Instance.CheckHasFinishedStepGuide(105001);
        if (!HasFreeShowed)
        {
            _FreeConfirmBtn.SetActive(true);
            _ConfirmBtn.SetActive(false);
            _PrizeNumber.text = string.Format(PrizeFormat,2);
            LocalizationUtil.ApplyLocalizationFormat(_ContentTitle, DescTitleFormatKey,2);
        }
        else
        {
            _FreeConfirmBtn.SetActive(false);
            _ConfirmBtn.SetActive(true);
            _PrizeNumber.text = string.Format(PrizeFormat,Singleton<CashExpressManager>.Instance.CashExpressModel.frequency);
            LocalizationUtil.ApplyLocalizationFormat(_ContentTitle, DescTitleFormatKey,Singleton<CashExpressManager>.Instance.CashExpressModel.frequency);
        }
        UIEventListener.Get(_CloseBtn).onClick = CloseView;
        UIEventListener.Get(_ConfirmBtn).onClick = ConfirmCash;
        UIEventListener.Get(_FreeConfirmBtn).onClick = OnFreeConfirmCashBtnClicked;

        Singleton<EventLogger>.Instance.LogEventTotal("show_cash_express", "action", "show");
        LocalizationUtil.ApplyLocalizationFormat(_Description, DescFormatKey, Singleton<CashExpressManager>.Instance.CashExpressModel.time_hours);
        _PriceLabel.text = Singleton<CashExpressManager>.Instance.CashExpressModel.diamond.ToString();

        // English text needs a different icon position beside _Description.
        if (MonoSingleton<LocalizationManager>.Instance.CurLanguage == LanguageEnum.EN)
        {
            PrizeIcon.SetAnchor(_Description.gameObject,260,-1,-32,32);
            PrizeIcon.rightAnchor.Set(0,327);
            PrizeIcon.bottomAnchor.Set(0.5f,-32);
            PrizeIcon.topAnchor.Set(0.5f,32);
        }
        else
        {
            PrizeIcon.SetAnchor(_Description.gameObject,116,-1,180,63);
            PrizeIcon.rightAnchor.Set(0,180);
            PrizeIcon.bottomAnchor.Set(0.5f,-1);
            PrizeIcon.topAnchor.Set(0.5f,63);
        }
    }

    protected override void OnEnterAnimationEnd()
    {
        base.OnEnterAnimationEnd();
        // Lets the tutorial advance with a click step once the window has finished animating in.
        NotificationManager.Instance.SendNotification(NotifyTypes.UpdateTutorialLayersArrivedNextStep, (int)TutorialNextTypes.TYPE_CLICK);
    }

    void ConfirmCash(GameObject go)
    {
        // The window closes only if OnClickCashExpress calls back; otherwise it stays open.
        Singleton<CashExpressManager>.Instance.OnClickCashExpress(()=>
        {
            GameUIUtils.OnCloseWindow(WindowID.WindowID_CashExpress);
        });
    }

    void OnFreeConfirmCashBtnClicked(GameObject go)
    {
        Singleton<CashExpressManager>.Instance.OnClickCashExpressInGuide();
        // Finishing the step makes later openings take the paid branch in InitWindow.
        Singleton<GuideManager>.Instance.FinishStepGuide(105001);
        GameUIUtils.OnCloseWindow(WindowID.WindowID_CashExpress);
    }

    protected override void OnDestroyWindow()
    {
        
    }

    void CloseView(GameObject obj)
    {
        SoundManager.Instance.playButtonClip();
        GameUIUtils.OnCloseWindow(WindowID.WindowID_CashExpress);
        
    }
}
