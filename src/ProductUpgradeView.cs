/*
 * Runs the upgrade window, which has two tabs: money upgrades and angel upgrades. Opening the
 * window themes it for map levels, builds both panel helpers and wires the buttons. It then shows
 * the tab stored in openSource, marks the visible unlocked upgrades as watched, and sets up the
 * "buy all" button and the shop boost item. Switching tabs slides one panel out and rebuilds the
 * other. The canClickBuyAll flag blocks repeat bulk purchases until an anim-end notification
 * arrives or the tab changes.
 */
using System.Collections;
using Jalsarix;
using System.Collections.Generic;
using Logic.Localization;
using UnityEngine;

public class ProductUpgradeView : PinWindowBase
{
    private const string IDLE_TAB_SPRITE = "Leaderboard_Btn2";
    private const string ACTIVE_TAB_SPRITE = "Leaderboard_Btn1";

    private const uint NOTIFY_MONEY_CHANGE_AFTER = 0u;
    private const uint NOTIFY_UPGRADE_SHOW_ANIM_END = 129u;
    private const uint NOTIFY_ANGEL_UPGRADE_SHOW_ANIM_END = 130u;
    private const uint NOTIFY_MAX_INCOME_CHANGE = 155u;

    [SerializeField]
    private GameObject _CloseBtn;

    [SerializeField]
    private UITexture _Background;

    /// <summary>
    /// Fields under each header are grouped per tab; the upgrade and angel groups mirror each other
    /// so both tabs can be driven the same way.
    /// </summary>
    [Header("Money Upgrade")][SerializeField]
    private GameObject _UpgradeListView;
    [SerializeField]
    private GameObject _UpgradeTab;
    [SerializeField]
    private UITable _UpgradeList;
    [SerializeField]
    private UIScrollView _UpgradeScroll;
    [SerializeField]
    private UILabel _UpgradeTabLLabel;
    [SerializeField]
    private UISprite _UpgradeTabBackground;
    [SerializeField]
    private GameObject _UpgradeItemPrefab;

    [Header("Angel Upgrade")][SerializeField]
    private GameObject _AngelUpgradeListView;
    [SerializeField]
    private GameObject _AngelUpgradeTab;
    [SerializeField]
    private UITable _AngelUpgradeList;
    [SerializeField]
    private UIScrollView _AngelUpgradeScroll;
    [SerializeField]
    private UILabel _AngelUpgradeTabLabel;
    [SerializeField]
    private UISprite _AngelUpgradeTabBackground;
    [SerializeField]
    private GameObject _AngelUpgradeItemPrefab;

    [Header("Shop Upgrade")]
    [SerializeField]
    private UILabel _ShopItemPrice;
    [SerializeField]
    private UILabel _ShopItemDesc;
    [SerializeField]
    private GameObject _ShopBuyBtn;

    [Header("Color Setting")]
    [SerializeField]
    private Color _ActiveTabLabelColor;
    [SerializeField]
    private Color _IdleTabLabelColor;

    [Header("Buy All")]
    [SerializeField]
    private GameObject BuyAllRoot;
    [SerializeField]
    private GameObject BuyAllUpgradeBtn;
    [SerializeField]
    private UISprite BuyAllUpgradeBtnBgSprite;
    
    /// <summary>
    /// Panel helpers are created in InitWindow; every tab switch and notification handler uses
    /// them, so none of those may run before InitWindow.
    /// </summary>
    private UpgradePanelView upgradePanel;
    private UpgradeAngelPanelView angelPanelView;

    /// <summary>
    /// Starts at its default value, Upgrade, so InitGrid opens the money tab unless something sets
    /// this field before InitWindow runs.
    /// </summary>
    private OpenUpgradeSource openSource;
    private PropViewModel shopItemView;
    
    /// <summary>
    /// Set to false while a bulk purchase is in progress. It becomes true again on an anim-end
    /// notification or on any tab switch.
    /// </summary>
    private bool canClickBuyAll = true;
    /// <summary>
    /// Lets the first ChoseUpgradePanel call get past the "already on Upgrade" guard, since
    /// openSource already equals Upgrade when the window opens.
    /// </summary>
    private bool isFirstShowProps = true;
    
    /// <summary>
    /// Top anchor offsets for both scroll panels. The larger offset (-500) is used while the
    /// buy-all row is visible, to leave room for it; -262 is used when it is hidden.
    /// </summary>
    private const int CANBUYALL_SCROLLVIEW_TOP_ANCHOR = -500;
    private const int CANNOTBUYALL_SCROOLLVIEW_TOP_ANCHOR = -262;
    
    private const string CAN_BUY_ALL_SPRITE = "Manager_Button";
    private const string CAN_NOT_BUY_ALL_SPRITE = "Manager_Button2";
    
    /// <summary>
    /// Upgrade is 0, so an unset openSource means the money tab. Angel is explicitly 2.
    /// </summary>
    public enum OpenUpgradeSource
    {
        Upgrade,
        Angel = 2
    }
    
    /// <summary>
    /// Static, so it is shared by every instance. While true, both tab click handlers return
    /// without doing anything. It is cleared when the window initialises.
    /// </summary>
    public static bool inAnimation;

    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        // On map levels the background comes from the event bundle. The active tab label colour is
        // then taken from the event decoration or, failing that, from the persistence decoration.
        // Each is used only when its model exists.
        if (MonoSingleton<LevelManager>.Instance.IsMapLevel)
        {
            _Background.material = Singleton<AssetBundleManager>.Instance.EventBundleModel.EventBackground;
            if (MonoSingleton<LevelManager>.Instance.isEventMap && Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentEventDecorationModel != null)
            {
                _ActiveTabLabelColor = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentEventDecorationModel.upgrade_tab_textcolor;
            }
            else if (MonoSingleton<LevelManager>.Instance.isPersistenceMap && Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceDecorationModel != null)
            {
                _ActiveTabLabelColor = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance.CurrentPersistenceDecorationModel.upgrade_tab_textcolor;
            }
        }

        upgradePanel = new UpgradePanelView(_UpgradeList, _UpgradeScroll, _UpgradeItemPrefab);
        angelPanelView = new UpgradeAngelPanelView(_AngelUpgradeList, _AngelUpgradeScroll, _AngelUpgradeItemPrefab);
        
        UIEventListener.Get(_AngelUpgradeTab).onClick = ChoseAngelPanel;
        UIEventListener.Get(_UpgradeTab).onClick = ChoseUpgradePanel;
        UIEventListener.Get(_CloseBtn).onClick = CloseWindows;
        UIEventListener.Get(BuyAllUpgradeBtn).onClick = OnBuyAllUPgradeBtnClicked;
        // Order matters here: InitGrid needs the panel helpers built above, and the buy-all
        // refreshes read openSource, which InitGrid fixes.
        InitGrid();
        InitShopPropItem();
        WatchAllUpgrade();
        RefreshBuyAllUpgradeBtn();
        RefreshBuyAllUpgradeBtnSprite();
        inAnimation = false;
    }
    
    /// <summary>
    /// Each time the window opens, records every unlocked money and angel upgrade currently in the
    /// show lists as watched, by id. Locked entries are skipped, so they stay unwatched until they
    /// unlock.
    /// </summary>
    private void WatchAllUpgrade()
    {
        List<UpgradeAngelViewModel> upgradeAngelList =
            Singleton<InstanceManager>.Instance.ProductUpgradeManager.GetShowUpgradeAngelViewList();

        for (int i = 0; i < upgradeAngelList.Count; i++)
        {
            UpgradeAngelViewModel upgradeAngel = upgradeAngelList[i];

            if (!upgradeAngel.islocked)
            {
                Singleton<InstanceManager>.Instance.ProductUpgradeManager.AddAngelHasWatchedIds(upgradeAngel.id);
            }
        }

        List<UpgradeViewModel> upgradeList = Singleton<InstanceManager>.Instance.ProductUpgradeManager.GetShowUpgradeViewList();
        
        for (int i = 0; i < upgradeList.Count; i++)
        {
            UpgradeViewModel upgrade = upgradeList[i];
            if (!upgrade.islocked)
            {
                Singleton<InstanceManager>.Instance.ProductUpgradeManager.AddUpgradeHasWatchedId(upgrade.id);
            }
        }
    }

    protected override void OnDestroyWindow()
    {
    }
    
    protected override List<uint> AddNotify()
    {
        // Subscribes to money changes and both panel anim-end notifications.
        // NOTIFY_MAX_INCOME_CHANGE is not subscribed here; this class only sends it.
        notifyList.Add(NOTIFY_MONEY_CHANGE_AFTER);
        notifyList.Add(NOTIFY_UPGRADE_SHOW_ANIM_END);
        notifyList.Add(NOTIFY_ANGEL_UPGRADE_SHOW_ANIM_END);
        return base.AddNotify();
    }
    
    protected override void HandleNoti(Notification notification)
    {
        base.HandleNoti(notification);

        switch (notification.name)
        {
            // Any money change can make buy-all affordable or not, so only the button sprite is
            // recomputed.
            case NOTIFY_MONEY_CHANGE_AFTER:
                RefreshBuyAllUpgradeBtnSprite();
                break;
            case NOTIFY_UPGRADE_SHOW_ANIM_END:
                // The first notification parameter must be a bool. Only when it is true is the
                // money list rebuilt without animation and buy-all re-enabled. When false,
                // canClickBuyAll keeps its current value.
                bool withAnim = (bool) notification.param[0];
                if (withAnim)
                {
                    if (upgradePanel != null)
                    {
                        upgradePanel.ShowUpgradePanel(false);
                    }

                    RefreshBuyAllUpgradeBtnSprite();
                    canClickBuyAll = true;
                }
                break;
            case NOTIFY_ANGEL_UPGRADE_SHOW_ANIM_END:
                // Unlike the money case, this takes no parameter: it always rebuilds the angel
                // list without animation and re-enables buy-all.
                if (angelPanelView != null)
                {
                    angelPanelView.ShowAngelPanel(false);
                }

                RefreshBuyAllUpgradeBtnSprite();
                canClickBuyAll = true;
                break;
        }
    }

    void InitShopPropItem()
    {
        // Reads the boost item from ShopManager and shows its rate in the localised description
        // and its price as plain text.
        shopItemView = Singleton<ShopManager>.Instance.UpgradeShopPropViewModel;
        LocalizationUtil.ApplyLocalizationFormat(_ShopItemDesc, "Description:778", shopItemView.rate);
        _ShopItemPrice.text = shopItemView.price.ToString();
        UIEventListener.Get(_ShopBuyBtn).onClick = OnClickShopBuyBtn;
    }

    void OnClickShopBuyBtn(GameObject go)
    {
        if (shopItemView != null)
        {
            // When the price is affordable, the purchase runs asynchronously and the callback
            // reports success. When it is not affordable, the shop opens only if diamond purchase
            // items are loaded; otherwise the click does nothing.
            if (Singleton<ShopManager>.Instance.IsCanAfford(shopItemView.price))
            {
                Singleton<ShopManager>.Instance.BuyPropsProducts(shopItemView, (bought) => {
                    if(bought)
                    {
                        Singleton<SoundManager>.Instance.playShopClip();
                        Singleton<EventLogger>.Instance.LogEventTotal("buy_boost_from", "action", string.Format("x{0}_from_upgrade", shopItemView.rate));
                        Singleton<ShopManager>.Instance.ShowBuySuccessfulPanel(shopItemView);
                        // Keeps the highest income boost bought, then tells listeners the
                        // maximum changed.
                        Jalsarix.Singleton<LevelDataManager>.Instance.MaxIncomeBoostBuyNum = Mathf.Max(Jalsarix.Singleton<LevelDataManager>.Instance.MaxIncomeBoostBuyNum, shopItemView.rate);
                        NotificationManager.Instance.SendNotification(NOTIFY_MAX_INCOME_CHANGE);
                    }
                });
            }
            else if (Singleton<RemoteDataManager>.Instance.DiamondPurchaseItems != null)
            {
                ShopUtil.ShowShopView(1);
            }
        }
    }
    
    /// <summary>
    /// Opens whichever tab openSource names, with no click sound (obj is null) and no slide
    /// animation.
    /// </summary>
    private void InitGrid()
    {
        switch(openSource)
        {
            case OpenUpgradeSource.Upgrade:
                ChoseUpgradePanel(null, false);
                break;
            case OpenUpgradeSource.Angel:
                ChoseAngelPanel(null, false);
                break;
        }
    }

    void ChoseUpgradePanel(GameObject obj, bool withAnim)
    {
        if (inAnimation)
        {
            return;
        }
        // A repeat click on the active money tab is ignored, except on the very first call, which
        // must get through because openSource already defaults to Upgrade.
        if (!isFirstShowProps && openSource == OpenUpgradeSource.Upgrade)
        {
            return;
        }
        // A null obj means a code-driven call rather than a click, so no button sound plays.
        if (obj != null)
        {
            Singleton<SoundManager>.Instance.playButtonClip();
        }
        if (isFirstShowProps)
        {
            isFirstShowProps = false;
        }

        openSource = OpenUpgradeSource.Upgrade;
        SetSelectedItem(openSource);
        OnUpgradeShowAnimEnd(withAnim);

        //刷新BuyAll 按钮Sprite
        RefreshBuyAllUpgradeBtnSprite();
    }

    /// <summary>
    /// Single-argument overloads match the click delegate and always animate.
    /// </summary>
    void ChoseUpgradePanel(GameObject obj)
    {
        ChoseUpgradePanel(obj, true);
    }

    void ChoseAngelPanel(GameObject obj, bool withAnim)
    {
        if (inAnimation)
        {
            return;
        }
        // There is no first-show exception here: a repeat click on the active angel tab is simply
        // ignored.
        if (openSource == OpenUpgradeSource.Angel)
        {
            return;
        }
        if (obj != null)
        {
            Singleton<SoundManager>.Instance.playButtonClip();
        }

        openSource = OpenUpgradeSource.Angel;
        SetSelectedItem(openSource);
        OnAngelUpgradeShowAnimEnd(withAnim);

        //刷新BuyAll 按钮Sprite
        RefreshBuyAllUpgradeBtnSprite();
    }

    void ChoseAngelPanel(GameObject obj)
    {
        ChoseAngelPanel(obj, true);
    }
    
    /// <summary>
    /// Despite the name, this performs the switch itself: it slides the money panel out, rebuilds
    /// and shows the angel panel, resets both scrollers on the next frame, and unblocks buy-all.
    /// </summary>
    void OnAngelUpgradeShowAnimEnd(bool withAnim)
    {
        upgradePanel.HideUpgradePanel();
        angelPanelView.ShowAngelPanel(withAnim);
        StartCoroutine(RepositionScroller());
        canClickBuyAll = true;
    }

    void OnUpgradeShowAnimEnd(bool withAnim)
    {
        angelPanelView.HideAngelPanel();
        upgradePanel.ShowUpgradePanel(withAnim);
        StartCoroutine(RepositionScroller());
        canClickBuyAll = true;
    }

    /// <summary>
    /// Waits one frame so the freshly rebuilt lists are laid out before both scroll views are
    /// snapped back to their start.
    /// </summary>
    IEnumerator RepositionScroller()
    {
        yield return null;
        _AngelUpgradeScroll.ResetPosition();
        _UpgradeScroll.ResetPosition();
    }

    void SetSelectedItem(OpenUpgradeSource currentSource)
    {
        switch (currentSource)
        {
            case OpenUpgradeSource.Angel:
                _UpgradeTabBackground.spriteName = IDLE_TAB_SPRITE;
                _AngelUpgradeTabBackground.spriteName = ACTIVE_TAB_SPRITE;
                break;
            case OpenUpgradeSource.Upgrade:
                _UpgradeTabBackground.spriteName = ACTIVE_TAB_SPRITE;
                _AngelUpgradeTabBackground.spriteName = IDLE_TAB_SPRITE;
                break;
        }
    }

    void CloseWindows(GameObject obj)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        GameUIUtils.OnCloseWindow(WindowID.WindowID_ProductUpgradeView);
    }

    void OnBuyAllUPgradeBtnClicked(GameObject go)
    {
        // Ignores the click while a previous bulk purchase is still pending. Only the active tab's
        // upgrades are bought.
        if(!canClickBuyAll)
        {
            return;
        }
        if(openSource == OpenUpgradeSource.Upgrade)
        {
            canClickBuyAll = false;
            Singleton<InstanceManager>.Instance.ProductUpgradeManager.BuyAllMoneyUpgrade();
        }
        else if(openSource == OpenUpgradeSource.Angel)
        {
            canClickBuyAll = false;
            Singleton<InstanceManager>.Instance.ProductUpgradeManager.BuyAllAngelUpgrade();
        }
    }

    void RefreshBuyAllUpgradeBtn()
    {
        // Hides the buy-all row on the event level or when bulk upgrading is disabled, then moves
        // both scroll panels' top anchors to match whether the row is shown.
        if (MonoSingleton<LevelManager>.Instance.CurrentLevelId == LevelId.level_event
            || !Singleton<InstanceManager>.Instance.ProductUpgradeManager.AllUpgradeEnable)
        {
           BuyAllRoot.SetActive(false);
        }
        else
        {
            BuyAllRoot.SetActive(true);
        }

        _UpgradeScroll.panel.topAnchor.absolute = BuyAllRoot.activeSelf ? CANBUYALL_SCROLLVIEW_TOP_ANCHOR : CANNOTBUYALL_SCROOLLVIEW_TOP_ANCHOR;
        _AngelUpgradeScroll.panel.topAnchor.absolute = BuyAllRoot.activeSelf ? CANBUYALL_SCROLLVIEW_TOP_ANCHOR : CANNOTBUYALL_SCROOLLVIEW_TOP_ANCHOR;
    }

    /// <summary>
    /// Chooses the button sprite from affordability on the active tab only. For example, on the
    /// angel tab it asks CanBuyAllAngelUpgrade; money affordability is ignored.
    /// </summary>
    void RefreshBuyAllUpgradeBtnSprite()
    {
        bool isCanBuy = false;
        if(openSource == OpenUpgradeSource.Upgrade)
        {
            isCanBuy = Singleton<InstanceManager>.Instance.ProductUpgradeManager.CanBuyAllMoneyUpgrade();
        }
        else if(openSource == OpenUpgradeSource.Angel)
        {
            isCanBuy = Singleton<InstanceManager>.Instance.ProductUpgradeManager.CanBuyAllAngelUpgrade();
        }
        BuyAllUpgradeBtnBgSprite.spriteName = isCanBuy ? CAN_BUY_ALL_SPRITE : CAN_NOT_BUY_ALL_SPRITE;
    }
}
