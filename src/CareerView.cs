/*
 * Career window with three tabs, Swag, Inventory and Statistics, each a panel prefab instantiated
 * under ChildPanelContent once the enter animation ends. InitWindow only picks the starting tab
 * from the context data, and OnEnterAnimationEnd builds the panels, wires the buttons and forces
 * the first SwitchPanel. Every tab change, whether from a button or from the SWITCH_CAREER_PANEL
 * notification, goes through SwitchPanel. SwitchPanel keeps curCareerTab, the button sprites and
 * panel visibility in step, and announces the change before and after. Inventory slot requests
 * arrive as UPDATE_INVENTORY_PANEL_POPUP_LIST and are sent back out as SWITCH_CAREER_PANEL with a
 * position bundle, which forces the inventory tab to reload even when it is already shown.
 */
using UnityEngine;
using System.Collections;
using Logic.Localization;
using Jalsarix;
using System.Collections.Generic;
using View.Feature.Career;

public class CareerView : PinWindowBase
{
    public CareerView()
    {
    }

    protected override void InitWindow(BaseWindowContextData baseWindowContextData)
    {
        // On map levels the background takes the event bundle's material in place of the one
        // already assigned.
        if (MonoSingleton<LevelManager>.Instance.IsMapLevel)
        {
            _Background.material = Singleton<AssetBundleManager>.Instance.EventBundleModel.EventBackground;
        }
        // Defaults to Swag when the context data is null or of another type; menuTab is cast
        // straight to CareerMenuTab.
        WindowContextData_ShowCareerView data = baseWindowContextData as WindowContextData_ShowCareerView;
        this.curCareerTab = CareerMenuTab.Swag;
        if (data != null)
        {
            this.curCareerTab = (CareerMenuTab)data.menuTab;          
        }
    }

    /// <summary>
    /// Mirror of CommonDataManager.UserActiveCloth, loaded by InitData and overwritten when a suit
    /// purchase notification arrives.
    /// </summary>
    private string currentSelectCloth;

    /// <summary>
    /// Mirror of CommonDataManager.UserActiveBadge, loaded by InitData and overwritten when a badge
    /// purchase notification arrives.
    /// </summary>
    private string currentSelectBadge;

    [Header("通用按钮")]
    [SerializeField]
    private GameObject _CloseBtn;
    [SerializeField]
    private GameObject _SwagBtn;
    [SerializeField]
    private GameObject _InventoryBtn;
    [SerializeField]
    private GameObject _StatisticsBtn;

    /// <summary>
    /// Inventory-update badge; set from SuitManager when the window opens and hidden whenever the
    /// inventory tab is entered by its handler.
    /// </summary>
    [SerializeField]
    private GameObject _RedDot;

    [SerializeField]
    private UITexture _Background;

    [Header("新版")]
    [SerializeField]
    private GameObject ChildPanelContent;
    [SerializeField]
    private GameObject SwagPanelPrefab;
    [SerializeField]
    private GameObject InventoryPanelPrefab;
    [SerializeField]
    private GameObject StatisticsPanelPrefab;
    [SerializeField]
    private UISprite SwagBtnSprite;
    [SerializeField]
    private UISprite InventoryBtnSprite;
    [SerializeField]
    private UISprite StatisticsBtnSprite;
    [SerializeField]
    private UIScrollView childPanelSV;

    /// <summary>
    /// Panel instances created in OnEnterAnimationEnd; they are null before then, which is why
    /// SwitchPanel checks each one.
    /// </summary>
    private GameObject SwagPanel;
    private GameObject InventoryPanel;
    private GameObject StatisticsPanel;

    /// <summary>
    /// CareerStatView on the statistics panel instance; its Setup runs each time that tab is shown.
    /// </summary>
    private View.Feature.Career.CareerStatView mStatView;

    /// <summary>
    /// Tab names inserted into the show_{0}_page analytics action, e.g. swag gives show_swag_page.
    /// </summary>
    private const string EVENT_LOG_TAB_NAME_SWAG = "swag";
    private const string EVENT_LOG_TAB_NAME_INVENTORY = "inventory";
    private const string EVENT_LOG_TAB_NAME_STAT = "statistics";

    protected override void OnEnterAnimationEnd()
    {
        base.OnEnterAnimationEnd();

        // All three panels exist at once after this; later tab changes only toggle their active
        // state.
        SwagPanel = NGUITools.AddChild(ChildPanelContent, SwagPanelPrefab);
        InventoryPanel = NGUITools.AddChild(ChildPanelContent, InventoryPanelPrefab);
        StatisticsPanel = NGUITools.AddChild(ChildPanelContent, StatisticsPanelPrefab);
        mStatView = StatisticsPanel.GetComponent<View.Feature.Career.CareerStatView>();
        this.InitData();
        Singleton<EventLogger>.Instance.LogEventTotal("show_career", "action", "show");


        UIEventListener.Get(this._CloseBtn).onClick = this.OnClickClose;

        // Each tab button logs before calling its handler; LogTabSwitched skips repeats, so a
        // click on the open tab logs nothing, matching the handler's early return.
        UIEventListener.Get(this._SwagBtn).onClick = (go) => 
        {
            this.LogTabSwitched(EVENT_LOG_TAB_NAME_SWAG);
            this.OnSwagBtnClick(go); 
        };
        UIEventListener.Get(this._InventoryBtn).onClick = (go) =>
        {
            LogTabSwitched(EVENT_LOG_TAB_NAME_INVENTORY);
            this.OnInventoryBtnClick(go);
        };
        UIEventListener.Get(this._StatisticsBtn).onClick = (go) =>
        {
            LogTabSwitched(EVENT_LOG_TAB_NAME_STAT);
            this.OnStatisticsBtnClick(go);
        };

        // force is needed here: curCareerTab already equals the target from InitWindow, so an
        // unforced call would return without showing any panel or setting sprites.
        this.SwitchPanel(curCareerTab, true);
        if (curCareerTab == CareerMenuTab.Inventory)
        {
            // Runs before _RedDot is set from InvertoryItemHaveUpdate below, so the badge reads
            // the flag after this reset.
            Singleton<InstanceManager>.Instance.SuitManager.ResetInventoryReddot();
        }


        // Logs the opening tab and seeds _curLogTab, so a later click on the same tab is not
        // logged again.
        switch (curCareerTab)
        {
            case CareerMenuTab.Swag:
                LogTabSwitched(EVENT_LOG_TAB_NAME_SWAG);
                break;
            case CareerMenuTab.Inventory:
                LogTabSwitched(EVENT_LOG_TAB_NAME_INVENTORY);
                break;
            case CareerMenuTab.Statistics:
                LogTabSwitched(EVENT_LOG_TAB_NAME_STAT);
                break;
        }


        this._RedDot.SetActive(Singleton<InstanceManager>.Instance.SuitManager.InvertoryItemHaveUpdate);

        // Defers the scroll view reset to the next frame.
        StartCoroutine(DelayResetScrollView());
    }

    /// <summary>
    /// Last tab name logged; null or empty means nothing has been logged yet, so the first call
    /// always logs.
    /// </summary>
    private string _curLogTab;
    private void LogTabSwitched(string tabName)
    {
        if(!string.IsNullOrEmpty(_curLogTab) && _curLogTab ==tabName)
        {
            return;
        }
        _curLogTab = tabName;
        var action = string.Format("show_{0}_page", tabName);
        Singleton<EventLogger>.Instance.LogEventTotal(action, "action", "show");
    }

    IEnumerator DelayResetScrollView()
    {
        // Waits one frame, then resets the scroll position and leaves the scroll view disabled,
        // the same end state SwitchPanel produces.
        yield return null;
        if (childPanelSV != null)
        {
            childPanelSV.ResetPosition();
            childPanelSV.enabled = false;
        }
    }

    protected override List<uint> AddNotify()
    {
        // Adds suit purchases, tab switch requests and inventory slot requests to the list before
        // handing it to the base implementation.
        this.notifyList.Add(NotificationName.BUY_SUIT_SUCCESS);
        this.notifyList.Add(NotificationName.SWITCH_CAREER_PANEL);
        this.notifyList.Add(NotificationName.UPDATE_INVENTORY_PANEL_POPUP_LIST);
        return base.AddNotify();
    }

    /// <summary>
    /// Routes a requested tab to its button handler so the same early-return and sound rules apply
    /// as for a click; only the inventory tab uses the bundle.
    /// </summary>
    private void SwitchCareerPanel(CareerMenuTab menuTab, Dictionary<string,string> bundle)
    {
        switch (menuTab)
        {
            case CareerMenuTab.Inventory:
                OnInventoryBtnClick(_InventoryBtn, bundle);
                break;
            case CareerMenuTab.Statistics:
                OnStatisticsBtnClick(_StatisticsBtn);
                break;
            case CareerMenuTab.Swag:
                OnSwagBtnClick(_SwagBtn);
                break;
        }
    }

    protected override void HandleNoti(Notification notification)
    {
        base.HandleNoti(notification);
        switch (notification.name)
        {
            case NotificationName.SWITCH_CAREER_PANEL:
                // Payload is [tab] or, for Inventory, [tab, bundle]; an empty payload is ignored.
                if(notification.param != null && notification.param.Length >0)
                {
                    var menuTab = (CareerMenuTab)notification.param[0];
                    Dictionary<string, string> bundle = null;
                    if(menuTab == CareerMenuTab.Inventory)
                    {
                        bundle = (Dictionary<string, string>)notification.param[1];
                    }
                    SwitchCareerPanel(menuTab, bundle);
                }
                break;
            case NotificationName.BUY_SUIT_SUCCESS:
                // param[0] falls back to Suit when it is not a CareerType; param[1] must be the
                // item id string, or nothing changes.
                CareerType type = notification.param[0] is CareerType
                ? (CareerType)notification.param[0] : CareerType.Suit;
                string itemid = notification.param[1] as string;
                if (itemid != null)
                {
                    if (type == CareerType.Suit)
                    {
                        // A bought suit becomes the active cloth at once and RESET_CLOT is sent; a
                        // bought badge only updates the active badge.
                        this.currentSelectCloth = itemid;
                        CommonDataManager.Instance.UserActiveCloth = currentSelectCloth;
                        NotificationManager.Instance.SendNotification(NotificationName.RESET_CLOT);
                    }
                    else if (type == CareerType.Badge)
                    {
                        this.currentSelectBadge = itemid;
                        CommonDataManager.Instance.UserActiveBadge = currentSelectBadge;
                    }
                }
                break;
            case NotificationName.UPDATE_INVENTORY_PANEL_POPUP_LIST:
                if(notification.param != null && notification.param.Length >0)
                {
                    // Payload is [slot position, sender tag].
                    var p = (int)notification.param[0];
                    var tag = (string)notification.param[1];
                    if(tag == View.Feature.Equipment.EquipmentDetailView.TAG)
                    {
                        // Requests tagged by EquipmentDetailView wait 0.3 seconds before
                        // switching; the return leaves HandleNoti so the immediate switch below
                        // does not also run.
                        StartCoroutine(DelayDoSomething(0.3f, () => 
                        {
                            ChangeInventoryViewingPopupList(p);
                        }));
                        return;
                    }
                    ChangeInventoryViewingPopupList(p);
                }
                break;
        }
    }

    /// <summary>
    /// Runs action once after delay seconds of scaled time; a null action just ends the coroutine.
    /// </summary>
    IEnumerator DelayDoSomething(float delay,System.Action action)
    {
        yield return new WaitForSeconds(delay);
        if (action != null)
        {
            action();
        }
    }

    private void ChangeInventoryViewingPopupList(int pos)
    {
        // Repackages a slot position as a tab request, e.g. pos 2 becomes SWITCH_CAREER_PANEL with
        // Inventory and position "2", a notification this window also listens for.
        var bundle = new Dictionary<string, string>();
        bundle["position"] = pos.ToString();
        NotificationManager.Instance.SendNotification(NotificationName.SWITCH_CAREER_PANEL, CareerMenuTab.Inventory, bundle);
    }

    private void InitData()
    {
        // Copies the active cloth and badge so the fields start in step with CommonDataManager.
        this.currentSelectCloth = CommonDataManager.Instance.UserActiveCloth;
        this.currentSelectBadge = CommonDataManager.Instance.UserActiveBadge;
    }

    protected override void OnDestroyWindow()
    {
    }

    private void OnClickClose(GameObject go)
    {
        // Plays the button sound before closing the window by its _WindowID.
        Singleton<SoundManager>.Instance.playButtonClip();
        GameUIUtils.OnCloseWindow(this._WindowID, true);
    }

    /// <summary>
    /// Each tab handler returns early for the current tab, so no sound plays and nothing reloads on
    /// a repeat click; only a request carrying a bundle reloads the inventory tab it is on.
    /// </summary>
    private void OnSwagBtnClick(GameObject go)
    {
        if (curCareerTab == CareerMenuTab.Swag)
        {
            return;
        }
        Singleton<SoundManager>.Instance.playButtonClip();
        SwitchPanel(CareerMenuTab.Swag);
    }

    private void OnInventoryBtnClick(GameObject go, Dictionary<string, string> bundle = null)
    {
        // A bundle bypasses the same-tab check and, passed as force, makes SwitchPanel rerun so
        // SWITCH_CAREER_PANEL_COMPLETED delivers the new position.
        if (curCareerTab == CareerMenuTab.Inventory && bundle == null)
        {
            return;
        }
        Singleton<SoundManager>.Instance.playButtonClip();
        SwitchPanel(CareerMenuTab.Inventory, bundle != null, bundle);
        // Entering the inventory clears SuitManager's inventory red dot and hides the badge
        // directly.
        Singleton<InstanceManager>.Instance.SuitManager.ResetInventoryReddot();
        _RedDot.SetActive(false);
    }

    private void OnStatisticsBtnClick(GameObject go)
    {
        if (curCareerTab == CareerMenuTab.Statistics)
        {
            return;
        }
        Singleton<SoundManager>.Instance.playButtonClip();
        SwitchPanel(CareerMenuTab.Statistics);
    }

    /// <summary>
    /// Current tab; InitWindow sets it before the panels exist, and SwitchPanel updates it
    /// afterward.
    /// </summary>
    CareerMenuTab curCareerTab = CareerMenuTab.Swag;
    const string SelectMenuSpriteName = "Leaderboard_Btn1";
    const string NoSelectMenuSpriteName = "Leaderboard_Btn2";
    /// <summary>
    /// Does nothing when menuTab is already current, unless force is set.
    /// </summary>
    private void SwitchPanel(CareerMenuTab menuTab, bool force = false, Dictionary<string,string> bundle = null)
    {
        if(curCareerTab == menuTab && !force)
        {
            return;
        }
        curCareerTab = menuTab;

        RefreshMenuBtnSprite(curCareerTab);
        // SWITCH_CAREER_PANEL_TO goes out before panel visibility changes; EquipItem listens for
        // it to clear red dots when leaving the inventory.
        NotificationManager.Instance.SendNotification(NotificationName.SWITCH_CAREER_PANEL_TO, menuTab);
        if (SwagPanel != null)
        {
            SwagPanel.SetActive(curCareerTab == CareerMenuTab.Swag);
        }
        if (InventoryPanel != null)
        {
            InventoryPanel.SetActive(curCareerTab == CareerMenuTab.Inventory);
        }
        if (StatisticsPanel != null)
        {
            var isDisplay = curCareerTab == CareerMenuTab.Statistics;
            StatisticsPanel.SetActive(isDisplay);
            if (isDisplay && mStatView != null)
            {
                mStatView.Setup();
            }
        }
        // The scroll view is enabled just for ResetPosition and then disabled again, so it stays
        // disabled between switches.
        childPanelSV.enabled = true;
        childPanelSV.ResetPosition();
        childPanelSV.enabled = false;
        // Always sends a dictionary, empty when no bundle was given, so listeners need no null
        // check.
        NotificationManager.Instance.SendNotification(NotificationName.SWITCH_CAREER_PANEL_COMPLETED, menuTab, bundle ?? new Dictionary<string, string>());
    }

    /// <summary>
    /// The selected tab gets SelectMenuSpriteName and the other two NoSelectMenuSpriteName; missing
    /// sprites are skipped.
    /// </summary>
    private void RefreshMenuBtnSprite(CareerMenuTab selectMenu)
    {
        if (null != SwagBtnSprite)
        {
            SwagBtnSprite.spriteName = selectMenu == CareerMenuTab.Swag ? SelectMenuSpriteName : NoSelectMenuSpriteName;
        }
        if (null != InventoryBtnSprite)
        {
            InventoryBtnSprite.spriteName = selectMenu == CareerMenuTab.Inventory ? SelectMenuSpriteName : NoSelectMenuSpriteName;
        }
        if (null != StatisticsBtnSprite)
        {
            StatisticsBtnSprite.spriteName = selectMenu == CareerMenuTab.Statistics ? SelectMenuSpriteName : NoSelectMenuSpriteName;
        }
    }

    
}
