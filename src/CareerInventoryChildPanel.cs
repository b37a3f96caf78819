/*
 * Shows the player's owned suits as EquipItem entries in a scrollable grid, filtered by a viewing
 * category chosen from a popup list. Entries are created incrementally: savedOwnedSuits records
 * every suit that already has an entry, so later rebuilds add entries only for suits not yet in
 * it. A popup change is mapped back to a category index and passed to RefreshAllEquipItems, which
 * re-sorts if a notification flagged it, filters, updates visibility and repositions the grid. The
 * panel-switch notification waits on _hasInit so it does not act before OnItemStart, and the
 * remembered category is kept separately for the inventory tab and for openings from an equip
 * item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalsarix;
using System;

/// <summary>
/// 查看库存列表
/// </summary>
public class CareerInventoryChildPanel : InventoryItemBase
{
    [SerializeField]
    private UIPopupListPro ViewingPopupListPro;
    [SerializeField]
    private UIGrid InventoryEquipGrid;
    [SerializeField]
    private UIScrollView InventoryEquipScrollView;
    [SerializeField]
    private GameObject EquipItemPrefab;
    [SerializeField]
    private GameObject EmptyView;

    [SerializeField]
    private GameObject GotoShopButton;
    [SerializeField]
    private UILabel GotoLabel;

    /// <summary>
    /// Category index most recently applied; it also decides where the go-to button leads.
    /// </summary>
    private int displaySuitViewing = 0;
    /// <summary>
    /// Suits that already have an EquipItem. It is passed by ref to the manager's filter, so that
    /// call may reassign it.
    /// </summary>
    private List<SuitModel> savedOwnedSuits;
    private List<EquipItem> AllEquipItems;

    /// <summary>
    /// Set at the end of OnItemStart; WaitForInited polls it.
    /// </summary>
    private bool _hasInit = false;
    private const int TYPE_FROM_EQUIP_ITEM = 0;
    private const int TYPE_INVENTORY_TAB = 1;
    private int _currentShowType = TYPE_INVENTORY_TAB;
    public class FilterInfo
    {
        public int SuitViewing;
    }
    /// <summary>
    /// Two filters keep a category picked for a specific equip position from overwriting the one
    /// remembered for the plain inventory tab; GetSortedFilterByType picks between them by
    /// _currentShowType.
    /// </summary>
    FilterInfo _standardFilterInfo = new FilterInfo();
    FilterInfo _tempFilterInfo = new FilterInfo();

    protected override void OnItemDestroy()
    {
    }

    protected override void OnItemStart()
    {
        // The popup is filled before its change handler is attached below.
        InitViewingPopupList();
        InitSortedEquipItemsView();
        // Grid layout is deferred by one frame, after the new children exist.
        StartCoroutine(DelayRepositionScroller());
        GameUIUtils.AdjustItemPanelSortOder(this.gameObject);
        EventDelegate.Add(ViewingPopupListPro.onChange, OnViewingPopupListProValueChanged);
        UIEventListener.Get(GotoShopButton).onClick = (o) =>
        {
            // The Chalice category leads to the adventure event panel; every other category opens
            // the shop.
            if (displaySuitViewing == (int)SuitConst.SuitViewingType.Chalice)
            {
                AdventureView.OpenAdventureWithEventPanel();
            }
            else
            {
                ShopUtil.ShowShopView(5);
            }
        };
        _hasInit = true;
    }

    private void InitViewingPopupList()
    {
        ViewingPopupListPro.Clear();
        for (int i = 0; i < SuitConst.FILTER_KEY_VIEWING_EQUIP_KEY.Length; i++)
        {
            ViewingPopupListPro.AddItem(SuitConst.GetFilterKeyViewingEquip(i));
        }
    }

    private bool HasNewSuit()
    {
        var suitManger = Singleton<InstanceManager>.Instance.SuitManager;
        var allOwnedSuit = suitManger.AllOwnedSuit();
        bool hasSuits = allOwnedSuit != null && allOwnedSuit.Count > 0;
        // Compares counts only: with 3 suits saved and 4 owned it returns true, and with nothing
        // owned it returns false even if nothing is saved.
        return hasSuits && (savedOwnedSuits == null || savedOwnedSuits.Count < allOwnedSuit.Count);
    }

    private void InitSortedEquipItemsView()
    {
        var suitManager = Singleton<InstanceManager>.Instance.SuitManager;
        var ownedSuits = suitManager.AllOwnedSuit();
        // With no owned suits, only the empty view is shown and savedOwnedSuits stays unchanged,
        // so the first later call that finds suits adds them all.
        if (ownedSuits == null || ownedSuits.Count <= 0)
        {
            EmptyView.SetActive(true);
            return;
        }

        EmptyView.SetActive(false);
        List<SuitModel> list = new List<SuitModel>();
        // The first build takes every owned suit; later builds take only suits not already saved,
        // matched with List.Contains and so by the suit model's equality.
        if (savedOwnedSuits == null)
        {
            list.AddRange(ownedSuits);
        }
        else
        {
            foreach (var suit in ownedSuits)
            {
                if (savedOwnedSuits.Contains(suit) == false)
                {
                    list.Add(suit);
                }
            }
        }

        suitManager.SortSuits(ownedSuits);
        if (AllEquipItems == null)
        {
            AllEquipItems = new List<EquipItem>();
        }

        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = NGUITools.AddChild(InventoryEquipGrid.gameObject, EquipItemPrefab);
            SuitViewModel svModel = suitManager.GetSuitViewModel(list[i]);
            EquipItem item = go.GetComponent<EquipItem>();
            item.Init(list[i], svModel);
            go.GetComponent<UIDragScrollView>().scrollView = InventoryEquipScrollView;
            // Each entry is named after its suit's view order; RefreshEquipItemsOrder renames
            // entries the same way after re-sorting.
            go.name = list[i].viewConfig.order.ToString();
            AllEquipItems.Add(item);
        }

        if (savedOwnedSuits == null)
        {
            savedOwnedSuits = new List<SuitModel>();
        }

        // Recording the new suits here keeps the next call from creating duplicate entries.
        savedOwnedSuits.AddRange(list);
    }

    protected override List<uint> AddNotify()
    {
        notifyList.Add(NotificationName.EQUIP_STATU_CHANGE);
        notifyList.Add(138u);
        notifyList.Add(NotificationName.SWITCH_CAREER_PANEL_COMPLETED);
        notifyList.Add(142u);
        return base.AddNotify();
    }

    protected override void HandleNoti(Notification notification)
    {
        base.HandleNoti(notification);
        switch (notification.name)
        {
            case NotificationName.EQUIP_STATU_CHANGE:
                if (notification.param != null && notification.param.Length > 0)
                {
                    // Re-sorting is deferred to the next RefreshAllEquipItems; entries are redrawn
                    // now only when the panel is active.
                    _needResort = true;
                    if (gameObject.activeSelf)
                    {
                        RefreshPresentEquipItems();
                    }
                }
                break;
            case 138:
                if (notification.param != null && notification.param.Length > 0)
                {
                    _needResort = true;
                    if (gameObject.activeSelf)
                    {
                        RefreshPresentEquipItems();
                    }
                }
                break;
            case NotificationName.SWITCH_CAREER_PANEL_COMPLETED:
                if (notification.param != null && notification.param.Length > 0)
                {
                    CareerMenuTab state = (CareerMenuTab)notification.param[0];
                    if (state == CareerMenuTab.Inventory)
                    {
                        //接过来就能知道是从哪里打开的,也就知道如何显示了.作做下一次的存储,但一个面板只处理了自己的
                        StartCoroutine(WaitForInited(() =>
                        {
                            // param[1] is read as a string dictionary. A position key means the
                            // panel was opened for a specific equip slot, and that slot decides
                            // the category; without it, the inventory tab's remembered category is
                            // restored.
                            Dictionary<string, string> initDict = (Dictionary<string, string>)notification.param[1];
                            if (initDict.ContainsKey("position"))
                            {
                                _currentShowType = TYPE_FROM_EQUIP_ITEM;
                                int suitViewing = SuitConst.GetFilterKeyByPos(Convert.ToInt32( initDict["position"]));
                                // The category index is converted to its popup key, which
                                // OnViewingPopupListProValueChanged maps back to the index when
                                // the popup reports a change.
                                ViewingPopupListPro.value = SuitConst.GetFilterKeyViewingEquip(suitViewing);
                            }
                            else
                            {
                                _currentShowType = TYPE_INVENTORY_TAB;
                                int suitViewing = GetSortedFilterByType(_currentShowType).SuitViewing;
                                ViewingPopupListPro.value = SuitConst.GetFilterKeyViewingEquip(suitViewing);
                            }
                            Singleton<InstanceManager>.Instance.SuitManager.ResetSuitViewStatus();
                        }));
                    }
                }
                break;
            case 142:
                // Entries are added only when the owned count has grown, and then the current
                // category is reapplied so the new entries follow it.
                if (HasNewSuit())
                {
                    InitSortedEquipItemsView();
                    RefreshAllEquipItems(displaySuitViewing);
                    Singleton<InstanceManager>.Instance.SuitManager.ResetSuitViewStatus();
                }
                break;
        }
    }

    IEnumerator WaitForInited(Action action)
    {
        // Checks at each frame end until OnItemStart has run, so the queued action sees a filled
        // popup list.
        while (!_hasInit)
        {
            yield return new WaitForEndOfFrame();
        }
        if (action != null)
        {
            action();
        }
    }

    IEnumerator DelayRepositionScroller()
    {
        yield return null;
        RepositionScroller();
    }

    private void RepositionScroller()
    {
        InventoryEquipGrid.Reposition();
        InventoryEquipScrollView.ResetPosition();
    }

    private void OnViewingPopupListProValueChanged()
    {
        // The button caption is chosen before the refresh: event wording for the Chalice category,
        // shop wording otherwise.
        GotoLabel.text = IsTrophyType() ? MonoSingleton<Logic.Localization.LocalizationManager>.Instance.GetLocalizationValue("equip.go_event:1004") :
            MonoSingleton<Logic.Localization.LocalizationManager>.Instance.GetLocalizationValue("equip.go_shop:1005");
        // Searches the popup keys in order for the selected value; if none matches, nothing is
        // refreshed.
        for (int i = 0; i < SuitConst.FILTER_KEY_VIEWING_EQUIP_KEY.Length; i++)
        {
            if (ViewingPopupListPro.value == SuitConst.GetFilterKeyViewingEquip(i))
            {
                RefreshAllEquipItems(i);
                break;
            }
        }
    }

    private bool IsTrophyType()
    {
        // Returns false when the popup reference is missing.
        return null != ViewingPopupListPro ? ViewingPopupListPro.value == SuitConst.GetFilterKeyViewingEquip((int)SuitConst.SuitViewingType.Chalice) : false;
    }

    public FilterInfo GetSortedFilterByType(int type)
    {
        if (type == TYPE_FROM_EQUIP_ITEM)
        {
            return _tempFilterInfo;
        }
        else
        {
            return _standardFilterInfo;
        }
    }

    bool _needResort = false;
    void RefreshEquipItemsOrder()
    {
        var suitManager = Singleton<InstanceManager>.Instance.SuitManager;
        // Sorts savedOwnedSuits, then renames each entry from its suit's view order.
        suitManager.SortSuits(savedOwnedSuits);
        foreach (var item in AllEquipItems)
        {
            item.name = item.CurSuitModel.viewConfig.order.ToString();
        }
    }

    private void FilterSuitsByType(int suitViewing)
    {
        var suitManager = Singleton<InstanceManager>.Instance.SuitManager;
        var count = suitManager.FilterSuitsByProperty(ref savedOwnedSuits, suitViewing);
        // The empty view follows the manager's count of suits that pass the filter, so 0 matches
        // shows it.
        EmptyView.SetActive(count <= 0);
    }

    /// <summary>
    /// 重新设置一下显示
    /// </summary>
    private void RefreshPresentEquipItems()
    {
        if (AllEquipItems == null)
        {
            return;
        }
        foreach (var item in AllEquipItems)
        {
            // Entries that are not yet initialized are skipped.
            if (!item.HasInited)
            {
                continue;
            }
            SuitViewConfig viewConfig = item.CurSuitModel.viewConfig;
            // Visibility comes from the suit's viewConfig.showInGrid; entries without a view
            // config are hidden, not removed.
            if (viewConfig != null && viewConfig.showInGrid)
            {
                item.gameObject.SetActive(true);
                item.RefreshItemView();
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    private void RefreshAllEquipItems(int suitViewing)
    {
        // The category is stored in both displaySuitViewing and the current FilterInfo before the
        // null check, so it is remembered even before any entry exists.
        displaySuitViewing = suitViewing;
        FilterInfo filterInfo = GetSortedFilterByType(_currentShowType);
        filterInfo.SuitViewing = suitViewing;
        if (AllEquipItems == null)
        {
            return;
        }

        // Sorting runs at most once per flagged change, and then the flag is cleared.
        if (_needResort)
        {
            RefreshEquipItemsOrder();
            _needResort = false;
        }
        FilterSuitsByType(suitViewing);
        RefreshPresentEquipItems();
        RepositionScroller();
    }
}
