/*
 * Runs the window that trades in-game money or diamonds for gild items, and it keeps that trade
 * behind an unlock threshold. InitWindow wires the buttons, caches the sprites, computes the first
 * cost and then picks the locked or unlocked layout. The add and minus buttons change
 * _ExchangeCount, and each change goes through UpdateExchangeCost. That method stores the price in
 * _CostMoney, which OnClickConfirm later checks against the player's money. The diamond button is
 * a separate path that buys a fixed bundle, and a money-changed notification can switch the locked
 * layout to the unlocked one while the window is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Jalsarix;
using Logic.Localization;

public class GildExchangeView : PinWindowBase
{
    /// <summary>
    /// Bounds for _ExchangeCount, kept by the add and minus handlers and used to grey those buttons
    /// at either end.
    /// </summary>
    private const int MAX_EXCHANGE_NUMBER = 99;
    private const int MIN_EXCHANGE_NUMBER = 1;
    /// <summary>
    /// Diamond price and the number of gild items it buys on the diamond path; both also fill the
    /// button's price label and description text.
    /// </summary>
    private const int GOLD_EXCHANGE_PRICE = 25;
    private const int GOLD_EXCHANGE_AMOUNT = 5;    

    private const string GOLD_EXCHANGE_DESC_KEY = "GildExchangeView/WindowAnima/PropBuyTicket/PropBuyTicketDes1:155";

    private const uint SHOW_UNLOCK_AVATOR_MESSAGE = 121u;
    private const uint USER_MONEY_CHANGED_MESSAGE = 0u;

    [SerializeField]
    private GameObject _CloseBtn;
    [SerializeField]
    private GameObject _avatorDialogRoot;
    [SerializeField]
    private SequenceSprite _avatorMouthSp;

    [SerializeField]
    private GameObject _ExchangeAddBtn;
    [SerializeField]
    private GameObject _ExchangeMinusBtn;
    [SerializeField]
    private GameObject _ExchangeConfirmBtn;
    [SerializeField]
    private GameObject _ExchangeWithGoldBtn;

    [SerializeField]
    private UILabel _CurrentExchangeCount;
    [SerializeField]
    private UILabel _ExchangeCostNumber;
    [SerializeField]
    private UILabel ExchangeWithGoldPrice;
    [SerializeField]
    private UILabel ExchangeWithGoldDesc;

    [SerializeField]
    private UITexture _Background;

    private UISprite _ExchangeConfirmSprite;
    private UISprite _ExchangeAddSprite;
    private UISprite _ExchangeAddIcon;
    private UISprite _ExchangeMinusSprite;
    private UISprite _ExchangeMinusIcon;
    private UISprite _ExchangeCostMark;

    [SerializeField]
    private Transform SingalCostTrans;
    [SerializeField]
    private Transform MultiCostTrans;

    [SerializeField]
    private Material _GreyMaterial;
    [SerializeField]
    private Color _EnoughColor;
    [SerializeField]
    private Color _NotEnoughColor;

    [Header("Locked")]
    [SerializeField]
    private GameObject LockedRoot;
    [SerializeField]
    private GameObject UnlockedRoot;
    [SerializeField]
    private GameObject BuyItemRoot;
    [SerializeField]
    private UILabel UnlockMoneyLabel;

    [Header("GildDisplay")]
    [SerializeField]
    private Transform _GildDisplayRoot;
    [SerializeField]
    private GameObject _GildDisplayPrefab;

    private GildManager _GildManager;
    /// <summary>
    /// Price for the current _ExchangeCount, overwritten in place by UpdateExchangeCost and read by
    /// OnClickConfirm, so it is only meaningful after at least one UpdateExchangeCost call.
    /// </summary>
    private BigNumber _CostMoney;
    private int _ExchangeCount;

    /// <summary>
    /// Unlock threshold, shown on the locked layout and compared against the total money in
    /// HandleNoti.
    /// </summary>
    private BigNumber lockedMoney = new BigNumber { number = 10d, units = 4 };

    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        if (LevelManager.Instance.IsMapLevel)
        {
            _Background.material = AssetBundleManager.Instance.EventBundleModel.EventBackground;
        }

        _CostMoney = new BigNumber();

        _GildManager = Singleton<InstanceManager>.Instance.GildManager;
        // Creates the gild display prefab under its root each time InitWindow runs.
        NGUITools.AddChild(_GildDisplayRoot.gameObject, _GildDisplayPrefab);

        UIEventListener.Get(_CloseBtn).onClick = OnClickClose;
        UIEventListener.Get(_ExchangeAddBtn).onClick = OnClickAdd;
        UIEventListener.Get(_ExchangeMinusBtn).onClick = OnClickMinus;
        UIEventListener.Get(_ExchangeConfirmBtn).onClick = OnClickConfirm;
        UIEventListener.Get(_ExchangeWithGoldBtn).onClick = OnClickExchangeWithGold;        

        // Starts at the minimum, so the first cost shown is for a single item.
        _ExchangeCount = 1;

        ExchangeWithGoldPrice.text = GOLD_EXCHANGE_PRICE.ToString();
        LocalizationUtil.ApplyLocalizationFormat(ExchangeWithGoldDesc, GOLD_EXCHANGE_DESC_KEY, GOLD_EXCHANGE_AMOUNT);

        // These cached sprites must be set before the UpdateExchangeCost call below, which changes
        // their materials and colours.
        _ExchangeConfirmSprite = _ExchangeConfirmBtn.GetComponent<UISprite>();        
        _ExchangeCostMark = _ExchangeCostNumber.transform.GetChild(0).GetComponent<UISprite>();
        _ExchangeAddSprite = _ExchangeAddBtn.GetComponent<UISprite>();
        _ExchangeAddIcon = _ExchangeAddBtn.transform.GetChild(0).GetComponent<UISprite>();
        _ExchangeMinusSprite = _ExchangeMinusBtn.GetComponent<UISprite>();
        _ExchangeMinusIcon = _ExchangeMinusBtn.transform.GetChild(0).GetComponent<UISprite>();

        // _CostMoney was created above, so the SetNumber call inside has an object to write into.
        UpdateExchangeCost(_ExchangeCount);

        EventLogger.Instance.LogEventTotal("show_gold_tickets", "action", "show", false);

        // Runs last, so the layout is chosen after the buy row has already been filled in.
        InitLockedState();
    }

    private void InitLockedState()
    {
        // The flag that HandleNoti sets decides the layout; once it is true, the locked root stays
        // hidden.
        if (CommonDataManager.Instance.GildUnlocked)
        {
            Debugger.Log("CommonDataManager.Instance.GildUnlocked");
            LoadUnlockView();
        }
        else
        {
            Debugger.Log("CommonDataManager.Instance.Locked");
            LockedRoot.SetActive(true);
            UnlockedRoot.SetActive(false);
            BuyItemRoot.SetActive(false);

            UnlockMoneyLabel.text = string.Format("${0}", lockedMoney.Get3DecimalsNum());
        }
    }

    private void LoadUnlockView()
    {
        LockedRoot.SetActive(false);
        UnlockedRoot.SetActive(true);
        BuyItemRoot.SetActive(true);
    }

    private void OnClickExchangeWithGold(GameObject go)
    {
        SoundManager.Instance.playButtonClip();
        // Diamonds are checked before any deduction is requested; when they are short, the shop
        // opens instead and nothing is deducted.
        if (CurrencyManager.Instance.HasEnoughDiamond(GOLD_EXCHANGE_PRICE))
        {
            // The reward and the refresh happen only inside the callback, and only after the
            // deduction reports success, so a failed deduction grants nothing.
            CurrencyManager.Instance.MinusUserDiamond("BuyGild", GOLD_EXCHANGE_PRICE, (succ)=>
            {
                if (succ)
                {
                    SoundManager.Instance.playShopClip();
                    _GildManager.AddGildNumber(GOLD_EXCHANGE_AMOUNT);
                    // Redraws the cost row for the unchanged count after the purchase.
                    UpdateExchangeCost(_ExchangeCount);

                    EventLogger.Instance.LogEventTotal("buy_props", "action", "gold_ticket", false);

                    Singleton<ManyMoneyManager>.Instance.ShowProfit(GOLD_EXCHANGE_AMOUNT, ManyMoneyMoveType.MoveToExchangeView, false, false);
                }
            });            
        }
        else
        {
            ShopUtil.ShowShopView(1, true);
        }        
    }
    
    private void OnClickConfirm(GameObject go)
    {
        BigNumber userMoney = Singleton<InstanceManager>.Instance.MoneyManager.currentUserMoney;
        // The cost compared here is the one stored by the last UpdateExchangeCost, which is the
        // price for the count currently shown.
        if (userMoney.IsBiggerThan(_CostMoney))
        {   
            // The manager receives the player's money and the count; only a reported success plays
            // the effect and refreshes, so a failed exchange leaves the UI untouched.
            bool success = _GildManager.ExchangeWithMoney(userMoney, _ExchangeCount);
            if (success)
            {
                SoundManager.Instance.playShopClip();
                Singleton<ManyMoneyManager>.Instance.ShowProfit(_ExchangeCount, ManyMoneyMoveType.MoveToExchangeView, false, false);
                // Recomputes the price and the affordability colours for the same count after the
                // exchange.
                UpdateExchangeCost(_ExchangeCount);
            }            
        }
    }

    private void OnClickAdd(GameObject go)
    {
        SoundManager.Instance.playShopClip();
        // Clamped to 1..99: at 99, another press leaves 99 and only redraws the row.
        _ExchangeCount = Math.Min(MAX_EXCHANGE_NUMBER, _ExchangeCount + 1);
        UpdateExchangeCost(_ExchangeCount);
    }

    private void OnClickMinus(GameObject go)
    {
        SoundManager.Instance.playShopClip();
        _ExchangeCount = Math.Max(MIN_EXCHANGE_NUMBER, _ExchangeCount - 1);
        UpdateExchangeCost(_ExchangeCount);
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.Instance.playButtonClip();
        GameUIUtils.OnCloseWindow(_WindowID, true);
    }

    protected override void OnDestroyWindow()
    {
    }

    /// <summary>
    /// Rebuilds the cost row from the count: the label, the price from GildManager, the stored
    /// _CostMoney, and the greying of the confirm, add and minus buttons. For example, a count of 1
    /// greys minus, 99 greys add, and any count between leaves both normal.
    /// </summary>
    private void UpdateExchangeCost(int exchangCount)
    {
        _CurrentExchangeCount.text = "x" + exchangCount;
        
        BigNumber cost = _GildManager.ExchangeMoneyCost(exchangCount);
        // Moves the cost label back to the single-cost anchor on every refresh.
        _ExchangeCostNumber.transform.position = SingalCostTrans.position;
        _ExchangeCostNumber.text = cost.Get3DecimalsNum();
        _CostMoney.SetNumber(cost);

        // When the price is affordable, the confirm button uses its default material and the price
        // uses the enough colour; otherwise confirm is greyed and the price turns the not-enough
        // colour.
        if (Singleton<InstanceManager>.Instance.MoneyManager.currentUserMoney.IsBiggerThan(_CostMoney))
        {
            _ExchangeConfirmSprite.material = null;            
            _ExchangeCostNumber.color = _EnoughColor;
            _ExchangeCostMark.color = _EnoughColor;
        }
        else
        {
            _ExchangeConfirmSprite.material = _GreyMaterial;            
            _ExchangeCostNumber.color = _NotEnoughColor;
            _ExchangeCostMark.color = _NotEnoughColor;
        }        

        // All four materials are cleared first, so a button greyed at a bound returns to normal
        // once the count moves off that bound.
        _ExchangeAddSprite.material = null;
        _ExchangeMinusSprite.material = null;
        _ExchangeAddIcon.material = null;
        _ExchangeMinusIcon.material = null;
        // Reads the field rather than the parameter; every caller shown passes _ExchangeCount, so
        // the two match.
        if (_ExchangeCount >= MAX_EXCHANGE_NUMBER)
        {
            _ExchangeAddSprite.material = _GreyMaterial;
            _ExchangeAddIcon.material = _GreyMaterial;
        }
        else if (_ExchangeCount <= MIN_EXCHANGE_NUMBER)
        {
            _ExchangeMinusSprite.material = _GreyMaterial;
            _ExchangeMinusIcon.material = _GreyMaterial;
        }
    }

    /// <summary>
    /// Subscribes to the unlock-avatar and money-changed messages that HandleNoti handles.
    /// </summary>
    protected override List<uint> AddNotify()
    {
        this.notifyList.Add(SHOW_UNLOCK_AVATOR_MESSAGE);
        this.notifyList.Add(USER_MONEY_CHANGED_MESSAGE);
        return this.notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        switch (notification.name)
        {
            case SHOW_UNLOCK_AVATOR_MESSAGE:
                if (this._avatorDialogRoot != null)
                {
                    this._avatorDialogRoot.SetActive(true);
                }
                break;
            case USER_MONEY_CHANGED_MESSAGE:
                // Unlocking depends on this total from CrossDataManager, not on the current
                // balance used for the cost checks.
                BigNumber totalMoney = Singleton<CrossDataManager>.Instance.TotalMoneyAtLevel(100);

                // When the threshold is reached, the flag is set and the layout switches without
                // reopening the window; this check runs on every money change, even after
                // unlocking.
                if (totalMoney >= lockedMoney)
                {
                    CommonDataManager.Instance.GildUnlocked = true;
                    LoadUnlockView();
                }
                break;
        }
    }

    protected override void OnEnterAnimationEnd()
    {
        base.OnEnterAnimationEnd();
        // The dialog root is only activated by the unlock-avatar notification, so the mouth
        // animation starts only if that message arrived before the enter animation ended.
        if (this._avatorDialogRoot.activeSelf)
        {
            this._avatorMouthSp.enabled = true;
        }
    }
}
