/*
 * Drives the main screen's top bar: a money readout that climbs toward the real balance, a diamond
 * count synced after a delay, the angel entry, the buy-rate toggle, a timed cost-off badge, the
 * avatar and dressed skeleton, and the star/money layout. OnItemStart seeds the money values,
 * builds the view, wires the buttons and adds the guild and income-boost prefabs. After that,
 * Update refreshes money and angel about every 0.1 seconds. Other changes arrive through
 * HandleNoti, which switches on the notification IDs that AddNotify registers. Diamond label
 * writes go through one restartable coroutine, and two notifications can pause them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalsarix;
using Logic.Localization;
using Jalsarix.Event;
using Jalsarix.Data;


public class MainTopView : PinItemViewBase
{
    private const string EXPAND_CONST_STRING = "x";

    private const int DEFAULT_EYE_X = 790;
    private const int DEFAULT_EYE_Y = 940;
    private const int DEFAULT_EYE_X_SCALE = 100;
    private const int DEFAULT_EYE_Y_SCALE = 100;

    [SerializeField]
    private UILabel Expand_Label;

    [SerializeField]
    private UILabel Expand_title;

    [SerializeField]
    private GameObject Expand_Btn;

    [SerializeField]
    private GameObject Expand_Root;

    [Header("UserDisplay")]
    private const int User_BackGround_NewSize = 728;
    [SerializeField]
    private Skeleton UserSkeleton;

    [SerializeField]
    private GameObject MoneyRoot; // 金币/钻石

    [SerializeField]
    private GameObject StarsRoot; // 星星/里程碑积分

    private const int User_BackGround_OriSize = 1039;
    [SerializeField]
    private UILabel Money_Num_Label;

    [SerializeField]
    private UIRect Money_Dollar_Trans;

    [SerializeField]
    private UISprite User_BackGround;

    [SerializeField]
    private UISprite User_Avator;

    [SerializeField]
    private UISprite User_AvatorBG;

    [SerializeField]
    private GameObject CareerBtn;

    [SerializeField]
    private GameObject PlayerHeadBtn;

    [SerializeField]
    private GameObject NewRewardObj;

    [SerializeField]
    private Transform PlayerEye;

    [Header("Angel")]
    [SerializeField]
    private GameObject Angel_Parent; // 天使父节点
    [SerializeField]
    private GameObject Angel_Btn; // 天使按钮节点
    [SerializeField]
    private UILabel Angel_Num; // 天使值
    [SerializeField]
    private GameObject AngelDisplayRoot;
    // 天使显示节点

    [SerializeField]
    private GameObject GoldenAngel_Icon; // 金色天使叉叉
    [SerializeField]
    private GameObject NormalAngel_Icon; // 普通天使叉叉


    private bool angelShow = false; //之前天使入口是否有显示


    [Header("Gild")]
    [SerializeField]
    private Transform _GildRoot;//公会根节点
    [SerializeField]
    private GameObject _GildPrefab;//公会prefab

    [Header("Income Boost")]
    [SerializeField]
    private Transform _InomeBoostRoot;
    [SerializeField]
    private GameObject _InomeBoostPrefab;

    [Header("Diamond Buy")]
    [SerializeField]
    private GameObject Diamond_Btn;

    [SerializeField]
    private UILabel Diamond_Num_Label;

    [SerializeField]
    private TweenScale Diamond_Icon_TweenScale;

    [SerializeField]
    private GameObject Effect_Get_Many_Diamond;

    [Header("CostOff")]
    [SerializeField]
    private GameObject Cost_Off;

    [SerializeField]
    private UILabel Cost_Off_Label;

    [SerializeField]
    private Animator OffAnimator;

    [Header("Event Theme")]
    [SerializeField]
    private List<UILabel> EventThemeLabels;

    private ChangeNumber diamond_changeNumber;
    /// <summary>
    /// Last diamond count read from CurrencyManager; UpdateDiamond compares it with the live count
    /// to pick an immediate or a delayed label update.
    /// </summary>
    private int curOwnDiamondNum = 0;

    /// <summary>
    /// Seconds gathered since the last UpdateView; UpdateView sets it back to zero, so Update
    /// throttles refreshes to about one per 0.1 seconds.
    /// </summary>
    float lastUpdateTime = 0;

    private TweenScale moneyNumLabelTweenScale;//金币数量放大动画
    private TweenScale moneyDollarTweenScale;//金币.符号放大动画

    BigNumber DisplayNumber;
    /// <summary>
    /// Value shown on the money label; it eases toward realOwnMoneyNum in UpdateMoneyView rather
    /// than jumping.
    /// </summary>
    BigNumber currentShowMoneyNum;
    BigNumber realOwnMoneyNum;

    private bool showMoneyAddAnim = true;
    /// <summary>
    /// Share of the real balance added to the shown value on each refresh; at 0.05 the readout
    /// climbs by 5% of the target roughly every 0.1 seconds.
    /// </summary>
    [SerializeField]
    private float showMoneyAddLerpRatio = 0.05f;

    private const float SYNCHRONIZE_DIAMONDDELAY_TIME = 3; //同步钻石数量延迟时间
    /// <summary>
    /// While true, HandleNoti ignores messages 55 and NOTIFY_DIAMOND_CHANGE, so the diamond label
    /// keeps its old count; message 56 with the challenge window sets it, and message 66 with the
    /// double-reward ad location clears it.
    /// </summary>
    private bool isDiamondAddAnimPause;

    protected override void OnItemStart()
    {
        // Both money values must be set before InitView, because InitView reaches UpdateMoneyView,
        // which reads and writes currentShowMoneyNum.
        currentShowMoneyNum = Singleton<InstanceManager>.Instance.MoneyManager.currentUserMoney;
        realOwnMoneyNum = Singleton<InstanceManager>.Instance.MoneyManager.currentUserMoney;
        ApplyEventThemeColor();

        InitView();
        UIEventListener.Get(Expand_Btn).onClick = OnClickExpand;
        UIEventListener.Get(Angel_Btn).onClick = OnClickAngel;
        UIEventListener.Get(Diamond_Btn).onClick = OnClickDiamond;
        UIEventListener.Get(CareerBtn).onClick = OnClickCareer;
        UIEventListener.Get(PlayerHeadBtn).onClick = OnClickPlayerHead;
        // Runs after InitView, so the ChangeNumber and TweenScale lookups exist before any
        // notification can use them; the diamond icon pulse then starts switched off.
        InitComponents();
        ResetTweenScale(Diamond_Icon_TweenScale, false);
        RefreshUserSkeleton();
        // The new-reward marker starts from the suit inventory flag; later messages 103 and
        // SWITCH_CAREER_PANEL_TO turn it on and off.
        NewRewardObj.SetActive(Singleton<InstanceManager>.Instance.SuitManager.InvertoryItemHaveUpdate);

        RefreshMapStarSelfAdaption();
    }

    private void ApplyEventThemeColor()
    {
        // Color.clear stands for "no theme", so labels keep their prefab colour when neither
        // decoration model applies.
        Color themeTextColor = Color.clear;
        // Event levels take the event decoration's text colour and persistence levels take the
        // persistence one; a null model leaves the colour clear.
        if (MonoSingleton<LevelManager>.Instance.CurrentLevelId == LevelId.level_event && MonoSingleton<EventManager>.Instance.CurrentEventDecorationModel != null)
        {
            themeTextColor = MonoSingleton<EventManager>.Instance.CurrentEventDecorationModel.main_text_color;
        }
        else if (MonoSingleton<LevelManager>.Instance.CurrentLevelId == LevelId.level_persistence && MonoSingleton<EventManager>.Instance.CurrentPersistenceDecorationModel != null)
        {
            themeTextColor = MonoSingleton<EventManager>.Instance.CurrentPersistenceDecorationModel.main_text_color;
        }

        if (EventThemeLabels != null && themeTextColor != Color.clear)
        {
            foreach (var label in EventThemeLabels)
            {
                label.color = themeTextColor;
            }
        }
    }

    /// <summary>
    /// Caches the number counter and the two money pulse tweens from their labels; each lookup is
    /// skipped when its label is unassigned, and the later users check for null.
    /// </summary>
    private void InitComponents()
    {
        if (null != Diamond_Num_Label)
        {
            diamond_changeNumber = Diamond_Num_Label.GetComponent<ChangeNumber>();
        }

        if (null != Money_Num_Label)
        {
            moneyNumLabelTweenScale = Money_Num_Label.GetComponent<TweenScale>();
        }

        if (null != Money_Dollar_Trans)
        {
            moneyDollarTweenScale = Money_Dollar_Trans.GetComponent<TweenScale>();
        }

        UpdateAvatorView();

        // On event maps the income-boost prefab goes under the guild root and no guild prefab is
        // created; on other maps each prefab goes under its own root.
        if(MonoSingleton<LevelManager>.Instance.isEventMap)
        {
            NGUITools.AddChild(_GildRoot.gameObject, _InomeBoostPrefab);
        }
        else
        {
            NGUITools.AddChild(_GildRoot.gameObject, _GildPrefab);
            NGUITools.AddChild(_InomeBoostRoot.gameObject, _InomeBoostPrefab);
        }
    }

    protected override void OnItemDestroy()
    {
    }

    /// <summary>
    /// Sets the avatar frame from the map type and the face from the active outfit. An event map
    /// takes its frame from EventResourceHelper by event name, a persistence map takes the
    /// decoration's avator_bg, and other maps use the default frame. On event or persistence maps
    /// with no decoration model, the frame keeps its current sprite.
    /// </summary>
    private void UpdateAvatorView()
    {
        if(MonoSingleton<LevelManager>.Instance.isEventMap)
        {
            DecorationModel eventModel = MonoSingleton<EventManager>.Instance.CurrentEventDecorationModel;
            if (eventModel != null)
            {
                string eventName = eventModel.event_name;
                string avatorBg = EventResourceHelper.GetAvatorBackgroundByEvent(eventName);
                User_AvatorBG.spriteName = avatorBg;
            }
        }
        else if (MonoSingleton<LevelManager>.Instance.isPersistenceMap)
        {
            DecorationModel eventModel = MonoSingleton<EventManager>.Instance.CurrentPersistenceDecorationModel;
            if (eventModel != null)
            {
                User_AvatorBG.spriteName = eventModel.avator_bg;
            }
        }
        else
        {
            User_AvatorBG.spriteName = "Avator_BG_Default";
        }

        string personID = Singleton<CommonDataManager>.Instance.UserActiveCloth;
        // An empty outfit ID and "suit_default" both give the default face; any other ID gets its
        // picture name from GetAvatorInfo through the ref argument.
        if (string.IsNullOrEmpty(personID) || personID == "suit_default")
        {
            User_Avator.spriteName = "Avator_Default";
        }
        else
        {
            string pictureName = string.Empty;
            string bgName = string.Empty;
            EventResourceHelper.GetAvatorInfo(personID, ref pictureName, ref bgName);
            DecorationModel decoration = EventResourceHelper.GetDecorationInfo(personID);
            User_Avator.spriteName = pictureName;
        }
    }

    private void OnClickCareer(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();

        var show_career_context = new WindowContextData_ShowCareerView();
        // Both the career button and the player head open the same career window; only the tab
        // differs, Inventory here and Swag for the head.
        show_career_context.menuTab = (int)CareerMenuTab.Inventory;

        GameUIUtils.OnShowWindow(WindowID.WindowID_CareerView,
            new ShowWindowData()
            {
                contextData = show_career_context
            });
    }

    private void OnClickPlayerHead(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();

        var show_career_context = new WindowContextData_ShowCareerView();
        show_career_context.menuTab = (int)CareerMenuTab.Swag;

        GameUIUtils.OnShowWindow(WindowID.WindowID_CareerView,
            new ShowWindowData()
            {
                contextData = show_career_context
            });
    }

    private void OnClickDiamond(GameObject go)
    {
        // The click does nothing, with no sound, until the remote diamond purchase list has
        // loaded.
        if (Singleton<RemoteDataManager>.Instance.DiamondPurchaseItems != null)
        {
            Singleton<SoundManager>.Instance.playButtonClip();
            ShopUtil.ShowShopView(1);
        }
    }


    private void OnClickAngel(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        GameUIUtils.OnShowWindow(WindowID.WindowID_AngelView);
    }


    void OnClickExpand(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        // The buy rate changes first, so that UpdateExpand reads the new rate for the label.
        Singleton<InstanceManager>.Instance.ProductManager.SwitchBuyRate();
        UpdateExpand();

    }


    /// <summary>
    /// Shows the angel parent if something hid it, then writes the current angel number; UpdateView
    /// calls this on each refresh once IsAngelActive holds.
    /// </summary>
    void UpdateAngel()
    {
        if (Angel_Parent.active == false)
        {
            Angel_Parent.SetActive(true);
        }
        Angel_Num.text = Singleton<InstanceManager>.Instance.AngelManager.CurrentAngel.AngelNumber();
    }

    /// <summary>
    /// Only one of the two angel icons is visible at a time: the golden one while AngelManager
    /// reports a gold bonus, otherwise the normal one.
    /// </summary>
    void UpdateAngelIcon()
    {
        if (Singleton<InstanceManager>.Instance.AngelManager.HasGoldBonus())
        {
            NormalAngel_Icon.SetActive(false);
            GoldenAngel_Icon.SetActive(true);
        }
        else
        {
            NormalAngel_Icon.SetActive(true);
            GoldenAngel_Icon.SetActive(false);
        }
    }

    private void InitView()
    {
        // UpdateView runs once at once, so money and angel show before the first throttled Update
        // tick.
        UpdateView();
        Expand_title.text = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue("Switch:1063");
        UpdateExpand();
        // Forced, so the diamond label is filled at once rather than after the three-second sync
        // delay.
        UpdateDiamond(true);

        UpdateAngelIcon();

        // The buy-rate toggle stays hidden until the player has claimed at least once; message 60
        // with product "2" (the poultry farm, once unlocked) shows it again.
        if (Singleton<LevelDataManager>.Instance.ClaimTimes < 1)
        {
            RefreshExpandActive(false);
        }
    }



    /// <summary>
    /// Registers every notification ID this view wants; HandleNoti switches on the same IDs, the
    /// named constants mixed with plain numbers.
    /// </summary>
    protected override List<uint> AddNotify()
    {
        notifyList.Add(NotificationID.NOTIFY_DIAMOND_CHANGE);
        notifyList.Add(21);
        notifyList.Add(12);
        notifyList.Add(NotificationName.MANYMONEY_ADDMONEY_FINISH);
        notifyList.Add(UINotifyCenter.UIMessageIdConstants.TEMPORARY_BONUS_TIME_CHANGED);
        notifyList.Add(37);
        notifyList.Add(NotificationName.MANYMONEY_ADD_TOTALMONEY);
        notifyList.Add(50);
        notifyList.Add(54);
        notifyList.Add(55);
        notifyList.Add(60);
        notifyList.Add(101);
        notifyList.Add(103);
        notifyList.Add(112);
        notifyList.Add(113);
        notifyList.Add(56);
        notifyList.Add(66);
        notifyList.Add(138);
        notifyList.Add(NotificationName.EQUIP_STATU_CHANGE);
        notifyList.Add(NotificationName.SWITCH_CAREER_PANEL_TO);

        return notifyList;
    }

    protected override void HandleNoti(Notification notification)
    {
        switch (notification.name)
        {
            case 55:
                {
                    // A forced update happens when the stored count is at or above the live one,
                    // that is when diamonds were spent or did not change. A gain waits the
                    // three-second delay. For example, stored 50 and live 40 updates at once,
                    // while stored 50 and live 60 waits.
                    if (!isDiamondAddAnimPause)
                        UpdateDiamond(curOwnDiamondNum >= MonoSingleton<CurrencyManager>.Instance.DiamondCount);
                }
                break;
            case NotificationID.NOTIFY_DIAMOND_CHANGE:
                {
                    // Only a negative amount in param[0] triggers a refresh here; gains are left
                    // to the flying-diamond path through MANYMONEY_ADD_TOTALMONEY.
                    if (!isDiamondAddAnimPause && notification.param.Length > 0 && notification.param[0] != null && (int)notification.param[0] < 0)
                        UpdateDiamond(curOwnDiamondNum >= MonoSingleton<CurrencyManager>.Instance.DiamondCount);
                }
                break;
            case 12:
                Reset();
                break;
            case NotificationName.MANYMONEY_ADDMONEY_FINISH:
                {
                    // Expects exactly three parameters, with param[0] the ManyMoneyType; other
                    // lengths are ignored.
                    if (notification.param != null && notification.param.Length == 3)
                    {
                        ManyMoneyType manyMoneyType = (ManyMoneyType)(notification.param[0]);
                        if (manyMoneyType == ManyMoneyType.Money ||
                            manyMoneyType == ManyMoneyType.DropMoney)
                        {
                            // Money arrivals stop the pulse on the money label and its symbol, and
                            // the symbol's scale goes back to one.
                            ResetMoneyNumTweenScale(false);
                        }
                        else if (manyMoneyType == ManyMoneyType.Diamond)
                        {
                            ResetTweenScale(Diamond_Icon_TweenScale, false);
                            RefreshEffectGetManyDiamondActive(false);
                            // Stops the pulse and the effect started in
                            // OnDiamondNumChangeWithAnim, restarts the delayed label sync, and
                            // sets the counter straight to the count that UpdateDiamond has just
                            // stored.
                            UpdateDiamond();
                            if (null != diamond_changeNumber)
                            {
                                diamond_changeNumber.ChangeToNummmediately(curOwnDiamondNum);
                            }
                        }
                    }
                }
                break;
            case NotificationName.MANYMONEY_ADD_TOTALMONEY:
                {
                    // Expects four parameters: the type, the amount (int for diamonds, BigNumber
                    // for money), the reason string and the move type. Only moves aimed at this
                    // top bar are handled.
                    if (notification.param != null && notification.param.Length == 4)
                    {
                        ManyMoneyType manyMoneyType = (ManyMoneyType)(notification.param[0]);
                        string getDiamondReason = notification.param[2] as string;
                        ManyMoneyMoveType manyMoneyMoveType = (ManyMoneyMoveType)(notification.param[3]);

                        if (manyMoneyType == ManyMoneyType.Diamond && manyMoneyMoveType == ManyMoneyMoveType.MoveToMainTopView)
                        {
                            //钻石+X钱币飞动动画
                            OnDiamondNumChangeWithAnim((int)notification.param[1], getDiamondReason);
                        }
                        else if ((manyMoneyType == ManyMoneyType.Money ||
                            manyMoneyType == ManyMoneyType.DropMoney) &&
                            manyMoneyMoveType == ManyMoneyMoveType.MoveToMainTopView)
                        {
                            BigNumber bn = (BigNumber)(notification.param[1]);
                            if (bn != null)
                            {
                                // Money is added to MoneyManager here, as it arrives at the bar;
                                // UpdateMoneyView then eases the label toward the new total while
                                // the pulse plays.
                                Singleton<InstanceManager>.Instance.MoneyManager.AddUserMoney(bn);
                            }
                            ResetMoneyNumTweenScale(true);
                        }
                    }
                }
                break;
            case UINotifyCenter.UIMessageIdConstants.TEMPORARY_BONUS_TIME_CHANGED:
                {
                    if (notification.param != null && notification.param.Length == 1)
                    {
                        // A parameter that is not TemporaryBonusData becomes null through the as
                        // cast.
                        TemporaryBonusData data = notification.param[0] as TemporaryBonusData;
                        UpdateCostOff(data);
                    }
                }
                break;
            case 37:
                {
                    UpdateAngelIcon();
                }
                break;

            case 50:
                {
                    // param[0] is unboxed to int, so a missing or non-int parameter throws; type 1
                    // sends message 53 and refreshes the angel value.
                    int type = (int)notification.param[0];
                    if (type == 1)
                    {
                        NotificationManager.Instance.SendNotification(53);
                        UpdateAngel();
                    }
                }
                break;
            case 54:
                {
                    // Forwards the purchased item to the shop's success panel only when the first
                    // parameter is a PropViewModel.
                    if (notification.param.Length > 0 && notification.param[0] != null && notification.param[0] is PropViewModel)
                    {
                        Singleton<ShopManager>.Instance.ShowBuySuccessfulPanel(notification.param[0] as PropViewModel);
                    }
                }
                break;
            case 60:
                {
                    if (notification.param != null && notification.param.Length == 1)
                    {
                        string productId = notification.param[0].ToString();
                        // Only the product ID matching GameConst.POULTRY_FARMING brings the
                        // buy-rate toggle back; other IDs change nothing.
                        if (productId == GameConst.POULTRY_FARMING)
                        {
                            RefreshExpandActive(true);
                        }
                    }
                }
                break;
            case 101:
            {
                UpdateAvatorView();
            }
            break;
            case 103:
            {
                NewRewardObj.SetActive(true);
                Debugger.Log("buy new suit");
            }
            break;
            case NotificationName.SWITCH_CAREER_PANEL_TO:
            {
                if (notification.param != null && notification.param.Length > 0)
                {
                    // Opening the career window on the Inventory tab clears the new-reward marker;
                    // other tabs leave it.
                    CareerMenuTab continueClickTab = (CareerMenuTab)notification.param[0];
                    if (continueClickTab == CareerMenuTab.Inventory)
                        NewRewardObj.SetActive(false);
                }
            }
            break;
            case 56:
            {
                if (notification.param != null && notification.param.Length == 1)
                {
                    WindowID id = (WindowID)notification.param[0];
                    if (id == WindowID.WindowID_ChallengeView)
                        isDiamondAddAnimPause = true;
                }
            }
            break;
            case 66:
            {
                int info = (int)notification.param[0];
                if ((int)EnumAdLocation.ADLOCATION_DOUBLEREWARDGET == info)
                {
                    isDiamondAddAnimPause = false;
                }
            }
            break;
            // Message 138 and an equip change both rebuild the skeleton from the equipped suits.
            case 138:
            case NotificationName.EQUIP_STATU_CHANGE:
                RefreshUserSkeleton();
                break;
                
        }
    }

    /// <summary>
    /// True while the cost-off badge is shown for a running bonus; it tells the first positive
    /// time, which starts the badge, from later ticks, which only update the label.
    /// </summary>
    private bool isCostOff = false;

    private void UpdateCostOff(TemporaryBonusData data)
    {
        // Bonuses with any other ID are ignored, so only "prop_ad_cost" drives the badge.
        if (data.id == "prop_ad_cost")
        {
            if (data.lastTime > 0 && !isCostOff)
            {
                isCostOff = true;
                // Drops a hide that is still pending from a bonus that just ended, so the new
                // badge is not switched off half a second later.
                CancelInvoke("CancelCostOff");
                Cost_Off.SetActive(true);
                OffAnimator.SetTrigger("on");
                Cost_Off_Label.text = TimeUtils.GetRemainTimeString(data.lastTime);
            }
            else if (data.lastTime > 0)
            {
                Cost_Off_Label.text = TimeUtils.GetRemainTimeString(data.lastTime);
            }
            else if (data.lastTime <= 0 && isCostOff)
            {
                // Hiding is delayed half a second; the flag is cleared at once so a new bonus in
                // that gap starts the badge again and drops the pending hide.
                Invoke("CancelCostOff", 0.5f);
                isCostOff = false;
            }
        }

    }
    private void CancelCostOff()
    {
        Cost_Off.SetActive(false);
    }

    Coroutine syncDiamondCoroutine = null;
    /// <summary>
    /// Stores the live count at once, so the force test in HandleNoti compares against it. The old
    /// sync coroutine is stopped before a new one starts, so calls that come close together only
    /// write the label once, after the last call's delay.
    /// </summary>
    private void UpdateDiamond(bool force=false)
    {
        curOwnDiamondNum = MonoSingleton<CurrencyManager>.Instance.DiamondCount;
        if (null != syncDiamondCoroutine)
        {
            StopCoroutine(syncDiamondCoroutine);
        }
        syncDiamondCoroutine = StartCoroutine(DelaySynchronizeDiamond(force ? 0 : SYNCHRONIZE_DIAMONDDELAY_TIME));
    }

    /// <summary>
    /// Reads the count again after the wait, so the label shows the balance at the moment it is
    /// written, not at the moment the sync was asked for.
    /// </summary>
    IEnumerator DelaySynchronizeDiamond(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        curOwnDiamondNum = MonoSingleton<CurrencyManager>.Instance.DiamondCount;
        if (Diamond_Num_Label != null)
        {
            Diamond_Num_Label.text = curOwnDiamondNum.ToString();
        }  
    }

    void UpdateExpand()
    {
        string show_text;
        // A buy rate of -1 shows the fixed text "Switch:1065"; any other rate is put into the
        // "Switch:1064" format string.
        if (Singleton<InstanceManager>.Instance.ProductManager.BuyRate == -1)
        {
            show_text = MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue("Switch:1065");
        }
        else
        {
            show_text = string.Format(MonoSingleton<LocalizationManager>.Instance.GetLocalizationValue("Switch:1064"), Singleton<InstanceManager>.Instance.ProductManager.BuyRate.ToString());
        }
        Expand_Label.text = show_text;
    }

    void Update()
    {
        // Time gathers across frames, and a refresh runs once it passes 0.1 seconds, so frame rate
        // does not change how often money eases.
        lastUpdateTime = lastUpdateTime + Time.deltaTime;
        if (lastUpdateTime > 0.1f)
        {
            UpdateView();
        }
    }

    void UpdateView()
    {
        lastUpdateTime = 0;
        UpdateMoneyView();

        if (IsAngelActive())
        {
            UpdateAngel();
        }
    }

    void UpdateMoneyView()
    {
        // DisplayNumber is cloned from the balance only on the first call; after that it is never
        // changed.
        if (DisplayNumber == null)
            DisplayNumber = (BigNumber)Singleton<InstanceManager>.Instance.MoneyManager.currentUserMoney.Clone();

        realOwnMoneyNum = Singleton<InstanceManager>.Instance.MoneyManager.currentUserMoney;

        // Easing runs only when units is above 1, the animation flag is on, and the shown value is
        // not above the real one. Otherwise the label jumps to the real value, which is what
        // happens after spending. For example, with real 1000 and shown 900: 900 + 50 = 950, then
        // 1000, then the next step would pass 1000 and is clamped to it.
        if (realOwnMoneyNum.units > 1 && showMoneyAddAnim && !(currentShowMoneyNum > realOwnMoneyNum))
        {
            currentShowMoneyNum += (realOwnMoneyNum * showMoneyAddLerpRatio);
            if (currentShowMoneyNum.IsBiggerThan(realOwnMoneyNum))
            {
                currentShowMoneyNum.SetNumber(realOwnMoneyNum);
            }
        }
        else
        {
            currentShowMoneyNum.SetNumber(realOwnMoneyNum);
        }
        // Get3DecimalsNum formats the shown value for the label on every refresh, whether it eased
        // or jumped.
        Money_Num_Label.text = currentShowMoneyNum.Get3DecimalsNum();
    }

    /// <summary>
    /// Returns false while claiming is locked. Once it is unlocked, the angel entry is shown and
    /// the user background is narrowed to User_BackGround_NewSize. This happens on the first call,
    /// and on every call once the player has claimed, so after unlocking the result is always true.
    /// </summary>
    bool IsAngelActive()
    {
        bool claimUnlocked = Singleton<CommonDataManager>.Instance.ClaimUnlocked;
        if (claimUnlocked == false)
            return false;

        bool is_enter_before = Singleton<LevelDataManager>.Instance.ClaimTimes > 0;

        if (angelShow == false || is_enter_before)
        {
            Angel_Parent.SetActive(true);
            angelShow = true;
            User_BackGround.width = User_BackGround_NewSize;
        }
        return angelShow;
    }

    /// <summary>
    /// Handles message 12 by refreshing only the buy-rate label.
    /// </summary>
    void Reset()
    {
        UpdateExpand();
    }

    void OnDiamondNumChangeWithAnim(int change,string getReason, bool withAnim = true)
    {
        // Reads the live count rather than using the change amount. The counter animates toward
        // that count, and the icon pulse and effect stay on until MANYMONEY_ADDMONEY_FINISH for
        // diamonds turns them off.
        curOwnDiamondNum = MonoSingleton<CurrencyManager>.Instance.DiamondCount;
        diamond_changeNumber.ChangeToNum(curOwnDiamondNum);

        ResetTweenScale(Diamond_Icon_TweenScale, true);
        RefreshEffectGetManyDiamondActive(true);
    }

    void RefreshEffectGetManyDiamondActive(bool active)
    {
        if (null == Effect_Get_Many_Diamond)
        {
            return;
        }
        // Calls SetActive only when the state really changes; an unassigned effect object is
        // skipped.
        if (Effect_Get_Many_Diamond.activeSelf!=active)
        {
            Effect_Get_Many_Diamond.SetActive(active);
        }
    }

    void ResetMoneyNumTweenScale(bool enable)
    {
        ResetTweenScale(moneyNumLabelTweenScale, enable);
        ResetTweenScale(moneyDollarTweenScale, enable);
    }

    void ResetTweenScale(TweenScale scaleCom,bool enable)
    {
        if (null == scaleCom)
        {
            return;
        }
        // Acts only on a change of enabled state. Disabling also sets the scale back to
        // Vector3.one, so a pulse stopped mid-way does not leave the object enlarged.
        if (scaleCom.enabled != enable)
        {
            if (enable == false)
            {
                scaleCom.value = Vector3.one;
            }
            scaleCom.enabled = enable;
        }
    }

    private void RefreshExpandActive(bool active)
    {
        // On map levels the toggle is always shown, whatever is passed in; elsewhere it follows
        // the argument.
        if (MonoSingleton<LevelManager>.Instance.IsMapLevel)
            Expand_Root.SetActive(true);
        else if (Expand_Root != null)
            Expand_Root.SetActive(active);
    }

    public void RefreshUserSkeleton()
    {
        SuitManager suitManager = Singleton<InstanceManager>.Instance.SuitManager;

        string bodyName = "Nude_Body_0";
        string headName = "Nude_Head_0";
        string legName = "Nude_Leg_0";

        SuitViewModel headSuit = null;
        // Walks the slot positions from Head to Leg as integers; a slot with no equipped suit, or
        // no view model for it, keeps its "Nude_*_0" default sprite.
        for (int position = (int)SuitPosition.Head; position <= (int)SuitPosition.Leg; position++)
        {
            SuitModel suitModel = suitManager.EquipedSuitAtPosition(position);
            SuitViewModel suitViewModel = suitModel != null ? suitManager.GetSuitViewModel(suitModel) : null;
            if (suitViewModel != null)
            {
                switch (position)
                {
                    case (int)SuitPosition.Head:
                    {
                        headName = suitViewModel.sprite_persentation;
                        // The head suit is kept so that its eye offset can place the eyes after
                        // the skeleton is rebuilt.
                        headSuit = suitViewModel;
                        break;
                    }
                    case (int)SuitPosition.Body:
                    {
                        bodyName = suitViewModel.sprite_persentation;
                        break;
                    }
                    case (int)SuitPosition.Leg:
                    {
                        legName = suitViewModel.sprite_persentation;
                        break;
                    }
                    default:
                        break;
                }
            }
        }
        if (UserSkeleton != null)
        {
            UserSkeleton.SetSkeletonBaseHead(bodyName, headName, legName, 118);
            Vector3 eyesLocalPos = Vector3.zero;
            // An equipped head supplies its own eye offset; with no head suit a fixed local
            // position is used.
            if (headSuit != null)
                eyesLocalPos = headSuit.eyeOffset;
            else
                eyesLocalPos = new Vector3(-2.1f, 112.3f, 0);

            UserSkeleton.RefreshEyePos(eyesLocalPos);

        }
    }

    /// <summary>
    /// 刷新星星/里程碑积分/货币的布局
    /// </summary>
    private void RefreshMapStarSelfAdaption()
    {
        if (MoneyRoot == null || StarsRoot == null)
            return;

        // Stars show when the switcher allows map levels and the level is not the event level.
        // Showing them moves the money row up to y 27; hiding them puts it back at y 0, with x
        // fixed at 60.
        var canStarShow = Singleton<SwitchersManager>.Instance.CanMapLevelApply() && MonoSingleton<LevelManager>.Instance.CurrentLevelId != LevelId.level_event;
        StarsRoot.SetActive(canStarShow);
        if (canStarShow)
        { 
            MoneyRoot.transform.localPosition = new Vector3(60, 27, 0);
        }
        else
        {
            MoneyRoot.transform.localPosition = new Vector3(60, 0, 0);
        }
    }
}
