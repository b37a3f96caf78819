/*
 * Full free bonus pop-up. Pure ad mode always shows a cash reward worth the crazy-mode minutes of
 * earnings; otherwise the normal view model's name picks a cash layout or a diamond layout. Ad
 * buttons request a video tagged by type, and a CloseWaitADView notification with either FreeBonus
 * tag claims with multiplier 1. The gold button spends diamonds for cash type and claims with 5.
 * Claims and the close button end in CloseWindows; destroying the window sends notification 35
 * unless editorShow is set.
 */
using System;
using UnityEngine;
using Jalsarix;
using Logic.Localization;

public class FreeBonusView : PinWindowBase
{
    private const string BG_GOLD_SPRITE_NAME = "FreeBonus_Image_Gold";
    private const string BG_MONEY_SPRITE_NAME = "FreeBonus_Image_Money";

    [SerializeField] private UISprite _bg;
    [SerializeField] private UILabel _RewardLabel;
    [SerializeField] private UnityEngine.GameObject _GoldIcon;
    [SerializeField] private UnityEngine.GameObject _MoneyIcon;
    [SerializeField] private UnityEngine.GameObject _moneyRewardMoneyBtn;
    [SerializeField] private UnityEngine.GameObject _moneyRewarGoodBtn;
    [SerializeField] private UnityEngine.GameObject _RewardMoneyBtn;
    [SerializeField] private UnityEngine.GameObject _RewardGoodBtn;
    [SerializeField] private UnityEngine.GameObject _GoldRewardBtn;
    [SerializeField] private UnityEngine.GameObject _CloseBtn;

    /// <summary>
    /// Both colours are parsed from fixed hex strings in InitWindow.
    /// </summary>
    private Color moneyColor;
    private Color goldColor;
    private const float goldOTextOffset = 10f;
    
    private FreeBonusManager mFreeBonusManager;
    private int watchAdTimes;
    private int _payShortCutDiamondNum;
    /// <summary>
    /// Picks the video tag and event label for the ad buttons, and limits the gold button to cash.
    /// </summary>
    private string type = "cash";
    /// <summary>
    /// Cash amount computed when the window opens and shown in the reward label.
    /// </summary>
    private BigNumber instantCash = new BigNumber();

    protected override void InitWindow (BaseWindowContextData baseWindowContextData)
    {
        mFreeBonusManager = MonoSingleton<FreeBonusManager>.Instance;

        ColorUtility.TryParseHtmlString("#69d136", out moneyColor);
        ColorUtility.TryParseHtmlString("#ffda42", out goldColor);

        UIEventListener.Get(_CloseBtn).onClick = ClickCloseWindows;
        UIEventListener.Get(_GoldRewardBtn).onClick = ClickGoldRewardBtn;
        UIEventListener.Get(_moneyRewardMoneyBtn).onClick = ClickAdWatch;
        UIEventListener.Get(_moneyRewarGoodBtn).onClick = ClickAdWatch;
        UIEventListener.Get(_RewardMoneyBtn).onClick = ClickAdWatch;
        UIEventListener.Get(_RewardGoodBtn).onClick = ClickAdWatch;

        if (SwitchersManager.Instance.PureAdMode)
        {
            type = "cash";
            _GoldIcon.SetActive(false);
            _MoneyIcon.SetActive(true);
            LoadBtnStyle(true);
            _RewardLabel.color = moneyColor;
            // Minutes become seconds as a double and are truncated to long: 2.5 minutes gives 150
            // seconds of earnings.
            instantCash.SetNumber(CalculateMoneyUtil.GetEarnedNumberBySeconds((long)(mFreeBonusManager.FreeBonusViewModel_CrazyMode.time_minute * 60d)));
            _RewardLabel.text = instantCash.Get3LengthNum();
            EventLogger.Instance.LogEventTotal("show_free_bonus","action","money");
        }
        else
        {
            var viewmodel = mFreeBonusManager.FreeBonusViewModel_NormalMode;
            // Only this branch records a show time when the window opens.
            mFreeBonusManager.UpdateShowTime();

            // A name other than diamond or cash sets up neither layout.
            switch (viewmodel.name)
            {
                case "diamond":
                    LoadDiamondView(viewmodel);
                    break;
                case "cash":
                    LoadCashView(viewmodel);
                    break;
            }
        }

        // The gold button's diamond cost comes from the pay shortcut table entry for free bonus
        // ads.
        _payShortCutDiamondNum = MonoSingleton<CSVModelControllerCenter>.Instance.GetController<PayShortcutModelController>(CSVModelControllerEnum.PayShortcutModelController).GetPayShortcutNum(PayShortcutType.FreebonusAd);
    }
    
    private void LoadCashView(FreeBonusViewModel viewmodel)
    {
        type = "cash";
        EventLogger.Instance.LogEventTotal("show_free_bonus","action","money");

        _GoldIcon.SetActive(false);
        _MoneyIcon.SetActive(true);
        _bg.spriteName = BG_MONEY_SPRITE_NAME;
        LoadBtnStyle(true);

        // Here seconds are rounded to the nearest int through float: 0.51 minutes is 30.6 seconds,
        // rounded to 31, where the pure ad branch's cast would give 30.
        instantCash.SetNumber(CalculateMoneyUtil.GetEarnedNumberBySeconds(UnityEngine.Mathf.RoundToInt((float)(viewmodel.time_minute * 60))));
        _RewardLabel.color = moneyColor;
        _RewardLabel.text = instantCash.Get3LengthNum();
    }

    private void LoadDiamondView(FreeBonusViewModel viewmodel)
    {
        type = "diamond";
        EventLogger.Instance.LogEventTotal("show_free_bonus","action","gold");

        _GoldIcon.SetActive(true);
        _MoneyIcon.SetActive(false);
        LoadBtnStyle(false);

        _bg.spriteName = BG_GOLD_SPRITE_NAME;
        // The diamond layout moves the reward label to x = 10 and keeps y and z.
        _RewardLabel.transform.localPosition = new Vector3(goldOTextOffset, _RewardLabel.transform.localPosition.y, _RewardLabel.transform.localPosition.z);
        _RewardLabel.color = goldColor;
        // Shown as x and the count, for example x5.
        _RewardLabel.text = "x"+viewmodel.number.ToString();
    }

    private void LoadBtnStyle(bool withGold)
    {
        // With withGold true, AdFreeControl picks one of two ad buttons and the gold button shows.
        // With false, the flag picks one of the money-style pair and the gold button is hidden.
        bool adFree = RemoteDataManager.Instance.AdFreeControl;
        if (withGold)
        {
            _moneyRewarGoodBtn.SetActive(false);
            _moneyRewardMoneyBtn.SetActive(false);
            _RewardMoneyBtn.SetActive(!adFree);
            _RewardGoodBtn.SetActive(adFree);
            _GoldRewardBtn.SetActive(true);
        }
        else
        {
            _moneyRewarGoodBtn.SetActive(adFree);
            _moneyRewardMoneyBtn.SetActive(!adFree);
            _RewardMoneyBtn.SetActive(false);
            _RewardGoodBtn.SetActive(false);
            _GoldRewardBtn.SetActive(false);
        }
    }

    protected override void OnDestroyWindow ()
    {
        // Notification 35 is skipped while the manager's editorShow flag is set.
        if (!MonoSingleton<FreeBonusManager>.Instance.editorShow)
        {
            NotificationManager.Instance.SendNotification(35u);
        }
    }

    protected override System.Collections.Generic.List<uint> AddNotify()
    {
        notifyList.Add(NotificationNames.CloseWaitADView);
        return base.AddNotify();
    }

    protected override void HandleNoti(Notification notification)
    {
        base.HandleNoti(notification);
        if (notification.name == NotificationNames.CloseWaitADView)
        {
            // param[0] is read as a string; anything else gives null and nothing happens. Either
            // FreeBonus tag grants the reward, whichever type opened the window.
            string eventTag = notification.param[0] as String;
            if (eventTag != null)
            {
                if (eventTag == "FreeBonus_gold" || eventTag == "FreeBonus_money")
                {
                    WatchAdSuccess(instantCash);
                }
            }
        }
    }

    private void WatchAdSuccess(BigNumber cashNum,int extra = 1)
    {
        FreeBonusManager freeBonusManager = MonoSingleton<FreeBonusManager>.Instance;
        // Marks the watch, then claims with the given multiplier argument; ad rewards use the
        // default 1.
        freeBonusManager.UpdateHasWatch();
        freeBonusManager.Cliam("popup_freebonus", extra);
        NotificationManager.Instance.SendNotification(74u);
        NotificationManager.Instance.SendNotification(110u);
        CloseWindows();
    }

    private void ClickCloseWindows(GameObject obj)
    {
        SoundManager.Instance.playButtonClip();
        CloseWindows();
    }

    private void ClickAdWatch(GameObject obj)
    {
        SoundManager.Instance.playButtonClip();
        if ("diamond" == type)
        {
            EventLogger.Instance.LogEventTotal("click_free_bonus","action","gold");
            AdRewardManager.Instance.ShowVideo("FreeBonus_gold");
        }
        else
        {
            EventLogger.Instance.LogEventTotal("click_free_bonus","action","money");
            AdRewardManager.Instance.ShowVideo("FreeBonus_money");
        }
    }

    private void ClickGoldRewardBtn(GameObject go)
    {
        EventLogger.Instance.LogEventTotal("click_free_bonus","action","double_money");
        // The gold button acts only for the cash type; for diamond it only logs the click.
        if (type =="cash")
        {
            SoundManager.Instance.playButtonClip();
            // Too few diamonds opens the shop instead. The reward waits for the spend callback and
            // is skipped if it reports failure.
            if (MonoSingleton<CurrencyManager>.Instance.HasEnoughDiamond(_payShortCutDiamondNum))
            {
                MonoSingleton<CurrencyManager>.Instance.MinusUserDiamond("freebonus", _payShortCutDiamondNum, (bool succ) => {
                    if (succ){
                        SoundManager.Instance.playShopClip();
                        EventLogger.Instance.LogEventTotal("buy_props", "action", "free_bonus");
                        WatchAdSuccess(instantCash,5);
                    }
                });
            }
            else
            {
                ShopUtil.ShowShopView(1, true);
            }
        }
    }

    private void CloseWindows()
    {
        // Every close signals completion and advances the current ID before the window closes.
        NotificationManager.Instance.SendNotification(NotificationDefine.SLOT_FREE_BONUS_COMPLETE);
        mFreeBonusManager.UpdateCurrentID();
        GameUIUtils.OnCloseWindow(WindowID.WindowID_FreeBonus, true);
    }
    
    
}
