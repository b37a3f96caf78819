/*
 * Drives a horizontal carousel of map items in a scroll view that centers on one child at a time
 * and wraps around. OnItemStart builds one item for the home map and one per persistence map. A
 * frame later it centers on the map shown by mapView, or picks a map by the chosen strategy.
 * Whenever scrolling stops, RefreshCurrentAdventures sets the launch, current-map and buy controls
 * for the centered item. BorderRefresh then moves the far-end item to the other side and
 * re-initializes it with the neighbouring map, so the sequence home, persistence maps, home
 * repeats without end. The previous and next buttons step the centering by x position, wrapping
 * first when no item lies on that side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalsarix;
using Jalsarix.Event;
using UnityEngine;


public class MapAdventuresItemView : PinItemViewBase
{
    [SerializeField] private GameObject _MapItemPrefab;

    [SerializeField] private UISprite _DollarSprite;
    [SerializeField] private UIAtlas LevelAtlas;

    [SerializeField] private UIGrid _EventMapUIGrid;

    [SerializeField] private GameObject _CurrentAdventuresTag;
    [SerializeField] private GameObject _AdventuresLaunchBtn;
    [SerializeField] private GameObject _nextAdventuresBtn;
    [SerializeField] private GameObject _lastAdventuresBtn;
    [SerializeField] private UICenterOnChild _AdventuresCenterOnChild;
    [SerializeField] private UIGrid _AdventuresUIGrid;
    [SerializeField] private UIScrollView _AdventuresUIScrollView;
    [SerializeField] private GameObject _BuyAdventuresBtn;
    [SerializeField] private UILabel _buyAdventuresMoneyLabel;
    /// <summary>
    /// Taken from the buy button in OnItemStart. Its sprite switches between the two names below to
    /// show whether the centered map can be bought.
    /// </summary>
    UISprite buyAdventuresBtnSprite;

    [SerializeField] private GameObject _entermap_cost_money;
    [SerializeField] private GameObject _entermap_cost_gild;
    [SerializeField] private UILabel _entermap_cost_gild_label;


    string disable_buy_sprite = "Manager_Button2";
    string enable_buy_sprite = "Manager_Button";

    [SerializeField] private MapView mapView;
    /// <summary>
    /// Chooses how CurrentMapAutoCenter picks the first centered item when mapView gives no
    /// matching map.
    /// </summary>
    public MapAdventuresCenterStrategy _currentMapAdventuresCenterStrategy = MapAdventuresCenterStrategy.Strategy_2;

    /// <summary>
    /// Created on first use and refilled for each locked map shown, so one instance formats every
    /// cost label.
    /// </summary>
    BigNumber _currentMapEnterCost;

    protected override void OnItemDestroy()
    {
        
    }

    protected override void OnItemStart()
    {
        // Buttons are wired and the numeric sort is set before any item is created. The first
        // centering is deferred to DelayAutoCenter, which resumes on the next frame.
        InitEvent();
        buyAdventuresBtnSprite = _BuyAdventuresBtn.GetComponent<UISprite>();
        // Children are ordered by the number in their names; as text "-2" would follow "-1".
        _AdventuresUIGrid.sorting = UIGrid.Sorting.Custom;
        _AdventuresUIGrid.onCustomSort = (x, y) => int.Parse(x.name).CompareTo(int.Parse(y.name));
        InitAdventuresView();
        _AdventuresCenterOnChild.ScrollView = _AdventuresUIScrollView;
        _AdventuresCenterOnChild.InitDelagate();
        _DollarSprite.atlas = LevelAtlas;
        StartCoroutine(DelayAutoCenter());
    }

    void InitEvent()
    {
        UIEventListener.Get(_lastAdventuresBtn).onClick = OnLastAdventuresBtnClicked;
        UIEventListener.Get(_nextAdventuresBtn).onClick = OnNextAdventuresBtnClicked;
        UIEventListener.Get(_AdventuresLaunchBtn).onClick = OnAdventuresLaunchBtnClicked;
        UIEventListener.Get(_BuyAdventuresBtn).onClick = OnBuyAdventuresBtnClicked;
    }

    /// <summary>
    /// Unlocks the centered map and refreshes the controls only when UnlockMap reports success.
    /// Does nothing while no child is centered.
    /// </summary>
    void OnBuyAdventuresBtnClicked(GameObject go)
    {
        GameObject centerGameObject = _AdventuresCenterOnChild.centeredObject;
        if (centerGameObject == null)
            return;
        var item = centerGameObject.GetComponent<MapItem>();

        if (item != null)
        {
            var result = item.UnlockMap();
            if (result)
            {
                RefreshCurrentAdventures();
            }
        }
    }

    void OnAdventuresLaunchBtnClicked(GameObject go)
    {
        GameObject centerGameObject = _AdventuresCenterOnChild.centeredObject;
        if (centerGameObject == null)
            return;
        var item = centerGameObject.GetComponent<MapItem>();

        if (item != null)
        {
            // Enters the centered map; a centered child without a MapItem is ignored.
            item.EnterMap();
        }
    }

    /// <summary>
    /// Finds the nearest item left of the centered one: children are sorted by x from right to
    /// left, and the first with a smaller x wins. If none exists, BorderRefresh wraps the rightmost
    /// item to the left and the search runs again on the same list. That list's order is now stale,
    /// but the moved item was the rightmost before, so it comes first and now lies left of center.
    /// </summary>
    void OnLastAdventuresBtnClicked(GameObject go)
    {
        GameObject centerGameObject = _AdventuresCenterOnChild.centeredObject;
        float currentCenterItemX = centerGameObject.transform.localPosition.x;
        Transform lastAdventures = null;

        List<Transform> modelItemList = _AdventuresUIGrid.GetChildList(UIGrid.Sorting.None);

        modelItemList.Sort((x, y) =>
        {
            var px = x.localPosition;
            var py = y.localPosition;
            return (-1) * px.x.CompareTo(py.x);
        });

        for (int i = 0; i < modelItemList.Count; i++)
        {
            var item = modelItemList[i];
            if (item.transform.localPosition.x < currentCenterItemX)
            {
                lastAdventures = modelItemList[i];
                break;
            }
        }

        if (lastAdventures == null)
        {
            BorderRefresh();
            // Reposition can shift the centered item itself, so its x is read again. With five
            // children at 0 to 4 cell widths and "-1" centered at 0, renaming "3" to "-2" puts
            // "-2" at 0 and "-1" at one cell width.
            currentCenterItemX = centerGameObject.transform.localPosition.x;

            for (int i = 0; i < modelItemList.Count; i++)
            {
                var item = modelItemList[i];
                if (item.transform.localPosition.x < currentCenterItemX)
                {
                    lastAdventures = modelItemList[i];
                    break;
                }
            }
        }


        if (lastAdventures != null)
        {
            _AdventuresCenterOnChild.CenterOn(lastAdventures);
            // Hides the buy, launch and current-map controls while the centering runs, until
            // RefreshCurrentAdventures runs again when movement stops.
            OnAdventuresUIScrollViewDragStarted();
        }
    }

    /// <summary>
    /// Mirror of the previous-button handler: children are sorted by ascending x and the first item
    /// right of center is taken. When none is found, the leftmost item is first wrapped to the
    /// right.
    /// </summary>
    void OnNextAdventuresBtnClicked(GameObject go)
    {
        GameObject centerGameObject = _AdventuresCenterOnChild.centeredObject;
        float currentCenterItemX = centerGameObject.transform.localPosition.x;
        Transform nextAdventures = null;

        List<Transform> modelItemList = _AdventuresUIGrid.GetChildList(UIGrid.Sorting.None);

        modelItemList.Sort((x, y) =>
        {
            var px = x.localPosition;
            var py = y.localPosition;
            return px.x.CompareTo(py.x);
        });


        for (int i = 0; i < modelItemList.Count; i++)
        {
            var item = modelItemList[i];
            if (item.transform.localPosition.x > currentCenterItemX)
            {
                nextAdventures = modelItemList[i];
                break;
            }
        }

        if (nextAdventures == null)
        {
            BorderRefresh();
            currentCenterItemX = centerGameObject.transform.localPosition.x;

            for (int i = 0; i < modelItemList.Count; i++)
            {
                var item = modelItemList[i];
                if (item.transform.localPosition.x > currentCenterItemX)
                {
                    nextAdventures = modelItemList[i];
                    break;
                }
            }
        }


        if (nextAdventures != null)
        {
            _AdventuresCenterOnChild.CenterOn(nextAdventures);
            OnAdventuresUIScrollViewDragStarted();
        }
    }

    /// <summary>
    /// Centers on mapView's MapId first. A missing mapView leaves -1, which skips that step. If no
    /// item has the id, it falls back to CurrentMapAutoCenter, and the controls are set afterwards.
    /// </summary>
    IEnumerator DelayAutoCenter()
    {
        yield return null;
        int mapId = -1;
        if (mapView != null)
        {
            mapId = mapView.MapId;
        }

        bool succ = false;
        if (mapId != -1)
        {
            succ = CenterMapEvent(mapId);
        }

        if (!succ)
        {
            CurrentMapAutoCenter();
        }

        RefreshCurrentAdventures();


        // The scroll and center handlers are attached only after this first centering and refresh.
        // Stopping leads to a refresh plus wrap check, and starting a drag hides the controls.
        _AdventuresCenterOnChild.onFinished += OnAdventuresUIScrollViewStoppedMoving;
        _AdventuresUIScrollView.onDragStarted += OnAdventuresUIScrollViewDragStarted;
        _AdventuresUIScrollView.onStoppedMoving += OnAdventuresUIScrollViewStoppedMoving;
    }

    /// <summary>
    /// Slot "-1" holds a copy of the last persistence map and slot "0" the home map, then slots
    /// 1..N hold maps 0..N-1. With 3 maps the names are -1,0,1,2,3. An empty list leaves only the
    /// home map.
    /// </summary>
    void InitAdventuresView()
    {
        List<DecorationModel> persistenceDecorationModels =
            Jalsarix.MonoSingleton<EventManager>.Instance.PersistenceDecorationModels;

        GameObject child;
        if (persistenceDecorationModels != null && persistenceDecorationModels.Count > 0)
        {
            child = NGUITools.AddChild(_AdventuresUIGrid.gameObject, _MapItemPrefab);
            child.name = "-1";
            child.GetComponent<MapItem>().InitMapItem(persistenceDecorationModels[persistenceDecorationModels.Count - 1]);
            child.GetComponent<UIDragScrollView>().scrollView= _AdventuresUIScrollView;
        }
        
        
        child = NGUITools.AddChild(_AdventuresUIGrid.gameObject, _MapItemPrefab);
        child.name = "0";
        child.GetComponent<MapItem>().InitHomeMapItem();
        child.GetComponent<UIDragScrollView>().scrollView= _AdventuresUIScrollView;
        
        
        if (persistenceDecorationModels != null && persistenceDecorationModels.Count > 0)
        {
            for (int i = 0; i < persistenceDecorationModels.Count; i++)
            {
                child = NGUITools.AddChild(_AdventuresUIGrid.gameObject, _MapItemPrefab);
                child.name = (i + 1).ToString();
                child.GetComponent<MapItem>().InitMapItem(persistenceDecorationModels[i]);
                child.GetComponent<UIDragScrollView>().scrollView= _AdventuresUIScrollView;
            }
        }
    }

    void CurrentMapAutoCenter()
    {
        LevelId level = MonoSingleton<LevelManager>.Instance.CurrentLevelId;
        bool isEvent = !string.IsNullOrEmpty(EventManager.Instance.activeEventID);       
        
        bool isAdventures = false;
        // The current map is looked up in this grid and then in the event grid. When neither has
        // it, nothing is centered.
        Transform current = GetCurrentMapGo(out isAdventures);

        if (current == null)
        {
            return;
        }

        MapItem centerMapItem = current.GetComponent<MapItem>();
        Transform centerGoMap = null;

        int Index = GetAdventuresMapIndex(centerMapItem);


        // Strategy_1 steps from the current map. The main map goes to the first persistence item.
        // The last persistence map (MaxPersistenceId) goes to a lower persistence item, or to the
        // main map. Any other persistence map goes to the next higher one. Strategy_2 uses the
        // current map only to require that it exists. In the event level it centers the main map;
        // otherwise it takes the first locked map after the main map, else the map with the
        // highest id.
        switch (_currentMapAdventuresCenterStrategy)
        {
            case MapAdventuresCenterStrategy.Strategy_1:
                if (centerMapItem.IsMainMap)
                {
                    centerGoMap = GetFirstPersistence();
                }
                else
                {
                    List<DecorationModel> persistenceDecorationModels =
                        Jalsarix.MonoSingleton<EventManager>.Instance.PersistenceDecorationModels;

                    if (persistenceDecorationModels != null && persistenceDecorationModels.Count > 0)
                    {
                        if (centerMapItem.MapId == EventManager.Instance.MaxPersistenceId)
                        {
                            // Index above 0 means the map is not first in the persistence list. A
                            // value of 0, or -1 when its id is missing, centers the main map
                            // instead.
                            bool isLast = Index > 0;
                            if (!isLast)
                            {
                                // 再往西走，就是主地图
                                centerGoMap = GetMainMap();
                            }
                            else
                            {
                                centerGoMap = GetLastAdventure(current);
                            }
                        }
                        else
                        {
                            centerGoMap = GetNextAdventure(current);
                        }
                    }
                }

                if (centerGoMap != null)
                {
                    // Centered without animation, so the stopped-moving handler is called directly
                    // to set the controls and run the wrap check.
                    _AdventuresCenterOnChild.CenterOnImmediately(centerGoMap);
                    OnAdventuresUIScrollViewStoppedMoving();
                }

                break;
            case MapAdventuresCenterStrategy.Strategy_2:
                if (level == LevelId.level_event)
                {
                    centerGoMap = GetMainMap();
                }
                else
                {
                    Transform tmpMapAdventures = GetFirstLockMap();

                    if (tmpMapAdventures != null)
                    {
                        centerGoMap = tmpMapAdventures;
                    }
                    else
                    {
                        centerGoMap = GetMaxIdMapAdventures();
                    }
                }

                if (centerGoMap != null)
                {
                    _AdventuresCenterOnChild.CenterOnImmediately(centerGoMap);
                    OnAdventuresUIScrollViewStoppedMoving();
                }

                break;
        }
    }

    /// <summary>
    /// Walks children in sibling order and returns the first item after the main map that is not
    /// unlocked. Items before the main map, such as the copy created first in slot -1, are never
    /// considered. Returns null when no locked item follows the main map.
    /// </summary>
    Transform GetFirstLockMap()
    {
        if (_AdventuresUIGrid == null)
        {
            return null;
        }

        int adventureCount = _AdventuresUIGrid.transform.childCount;
        if (adventureCount == 0)
        {
            return null;
        }


        bool isNext = false;

        for (int i = 0; i < adventureCount; i++)
        {
            MapItem item = _AdventuresUIGrid.GetChild(i).GetComponent<MapItem>();

            if (item.IsMainMap)
            {
                isNext = true;
            }
            else if (isNext)
            {
                if (item != null && !item.IsUnlock)
                {
                    return item.transform;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Walks children in order and stops at the first persistence map that is higher; copies of
    /// the current map (slot -1 holds one of the last) are passed over. This assumes map ids rise
    /// in child order, and it returns the closest lower one.
    /// </summary>
    Transform GetLastAdventure(Transform current)
    {
        if (current == null)
        {
            return null;
        }

        int adventureCount = _AdventuresUIGrid.transform.childCount;

        MapItem item = current.GetComponent<MapItem>();

        if (item == null)
        {
            return null;
        }

        if (adventureCount == 0)
        {
            return null;
        }

        int mapId = item.MapId;
        int targetId = mapId;
        Transform target = null;

        for (int i = 0; i < adventureCount; i++)
        {
            Transform child = _AdventuresUIGrid.transform.GetChild(i);
            if (child != null)
            {
                MapItem childItem = child.GetComponent<MapItem>();
                if (childItem != null && childItem.IsPersistence)
                {
                   
                    if (childItem.MapId < mapId)
                    {
                        targetId = childItem.MapId;
                        target = child;
                    }
                    else if (childItem.MapId > mapId)
                    {
                        break;
                    }
                }
            }
        }

        return target;
    }

    /// <summary>
    /// Walks children from last to first, taking each persistence map with a higher id and stopping
    /// at the first one that is not higher. With ids rising in child order this returns the closest
    /// higher map. For persistence ids 1, 2, 3 and current 1: 3 is taken, then 2, then 1 stops the
    /// walk and 2 is returned. Returns null when no persistence map above the current one comes
    /// before the stop.
    /// </summary>
    Transform GetNextAdventure(Transform current)
    {
        if (current == null)
        {
            return null;
        }

        int adventureCount = _AdventuresUIGrid.transform.childCount;


        MapItem item = current.GetComponent<MapItem>();

        if (item == null)
        {
            return null;
        }

        if (adventureCount == 0)
        {
            return null;
        }

        int mapId = item.MapId;
        int targetId = mapId;
        Transform target = null;

        for (int i = adventureCount - 1; i >= 0; i--)
        {
            Transform child = _AdventuresUIGrid.transform.GetChild(i);
            if (child != null)
            {
                MapItem childItem = child.GetComponent<MapItem>();
                if (childItem != null && childItem.IsPersistence)
                {
                    if (childItem.MapId > mapId)
                    {
                        targetId = childItem.MapId;
                        target = child;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        return target;
    }

    /// <summary>
    /// Sets the controls for the centered item. An unlocked map shows the current-map tag if it is
    /// the map being played, else the launch button. A locked map shows only the buy button, with
    /// its cost and a sprite that depends on CanBuy.
    /// </summary>
    void RefreshCurrentAdventures()
    {
        GameObject centerGameObject = _AdventuresCenterOnChild.centeredObject;
        if (centerGameObject == null)
            return;

        MapItem item = centerGameObject.GetComponent<MapItem>();
        if (item == null)
            return;

        if (item.IsUnlock)
        {
            _BuyAdventuresBtn.SetActive(false);

            bool isCurrentAdventures = item.IsCurrentMap();
            _CurrentAdventuresTag.SetActive(isCurrentAdventures);
            _AdventuresLaunchBtn.SetActive(!isCurrentAdventures);
        }
        else
        {
            _AdventuresLaunchBtn.SetActive(false);
            _CurrentAdventuresTag.SetActive(false);
            _BuyAdventuresBtn.SetActive(true);

            if (item.CanBuy())
            {
                buyAdventuresBtnSprite.spriteName = enable_buy_sprite;
            }
            else
            {
                buyAdventuresBtnSprite.spriteName = disable_buy_sprite;
            }

            if (_currentMapEnterCost == null)
            {
                _currentMapEnterCost = new BigNumber();
            }

            // The money label formats number and unit together, while the gild label below shows
            // the bare unlock_cost_num.
            _currentMapEnterCost.SetNumber(item.EnterMapCost.unlock_cost_num, item.EnterMapCost.unlock_cost_unit);

            _buyAdventuresMoneyLabel.text =
                BigNumberExtension.GetBigNumberStrNoDecimal(_currentMapEnterCost);


            //切换解锁图标
            _entermap_cost_gild_label.text = item.EnterMapCost.unlock_cost_num.ToString();
            // currency_type 0 shows the money icon and 1 the gild icon; any other value shows
            // neither.
            _entermap_cost_money.SetActive(item.EnterMapCost.currency_type == 0);
            _entermap_cost_gild.SetActive(item.EnterMapCost.currency_type == 1);
        }
    }


    /// <summary>
    /// Hides every centered-item control; called when a drag starts and after the step buttons
    /// begin centering.
    /// </summary>
    void OnAdventuresUIScrollViewDragStarted()
    {
        _BuyAdventuresBtn.SetActive(false);
        _CurrentAdventuresTag.SetActive(false);
        _AdventuresLaunchBtn.SetActive(false);
    }

    /// <summary>
    /// Makes the carousel wrap. At the left end the rightmost child is renamed to the centered slot
    /// minus one. At the right end the leftmost child becomes plus one. Reposition re-sorts by
    /// that number, and centering again keeps the view still.
    /// </summary>
    void BorderRefresh()
    {
        GameObject centerGameObject = _AdventuresCenterOnChild.centeredObject;
        bool isNext = false;
        bool isUpdated = false;
        Transform borderItem = null;
        if (IsAdventuresLeftBorder())
        {
            Transform right = GetRightBorder(_AdventuresUIGrid.transform);
            if (right != null)
            {
                // The centered item's name must parse as an int, which holds for the names set
                // here and in InitAdventuresView.
                right.name = (int.Parse(centerGameObject.name) - 1).ToString();
                _AdventuresUIGrid.Reposition();
                _AdventuresCenterOnChild.CenterOnImmediately(centerGameObject.transform);
                isUpdated = true;
                borderItem = right;
            }
        }
        else if (IsAdventuresRightBorder())
        {
            Transform left = GetLeftBorder(_AdventuresUIGrid.transform);
            if (left != null)
            {
                left.name = (int.Parse(centerGameObject.name) + 1).ToString();
                _AdventuresUIGrid.Reposition();
                _AdventuresCenterOnChild.CenterOnImmediately(centerGameObject.transform);
                isUpdated = true;
                borderItem = left;
                isNext = true;
            }
        }

        if (isUpdated && borderItem != null)
        {
            MapItem borderMapItem = borderItem.GetComponent<MapItem>();
            MapItem currentMapItem = centerGameObject.GetComponent<MapItem>();

            List<DecorationModel> persistenceDecorationModels =
                Jalsarix.MonoSingleton<EventManager>.Instance.PersistenceDecorationModels;

            // The moved item gets the map that neighbours the centered one in the cycle home,
            // persistence 0 to N-1, home, where -1 stands for home. With N = 3, centered home
            // (Index -1) gives 0 to the right and 2 to the left. Centered 2 gives home to the
            // right, and centered 0 gives home to the left.
            int Index = GetAdventuresMapIndex(currentMapItem);
            int willUpdateMapIndex = 0;
            
            if (Index == -1)
            {
                if (isNext)
                {
                    willUpdateMapIndex = 0;

                }
                else
                {
                    willUpdateMapIndex = persistenceDecorationModels.Count - 1;
                }
            }
            else
            {
                if (isNext)
                {
                    if (Index == persistenceDecorationModels.Count - 1)
                    {
                        willUpdateMapIndex = -1;

                    }
                    else
                    {
                        willUpdateMapIndex = Index + 1;

                    }
                }
                else
                {
                    if (Index == 0)
                    {
                        willUpdateMapIndex = -1;

                    }
                    else
                    {
                        willUpdateMapIndex = Index - 1;
                    }
                }
            }


            // With an empty persistence list, Count - 1 is -1, so the moved item always becomes
            // home.
            if (willUpdateMapIndex < 0 || willUpdateMapIndex >= persistenceDecorationModels.Count)
            {
                borderMapItem.InitHomeMapItem();
            }
            else
            {
                borderMapItem.InitMapItem(persistenceDecorationModels[willUpdateMapIndex]);
            }
        }
    }

    void OnAdventuresUIScrollViewStoppedMoving()
    {
        // Controls are set before the wrap check. BorderRefresh re-centers the same object, so the
        // refresh still matches it.
        RefreshCurrentAdventures();
        BorderRefresh();
    }

    bool IsAdventuresLeftBorder()
    {
        // The left border means the scroll view sits at x = 0, within 0.001.
        return Mathf.Abs(_AdventuresUIScrollView.transform.localPosition.x) <= 0.001f;
    }

    bool IsAdventuresRightBorder()
    {
        // The right border is reached when the scroll view has moved left by (childCount - 1) cell
        // widths. With 5 children and 200-wide cells, that is x = -800, within 0.001.
        var borderX = (this._AdventuresUIGrid.transform.childCount - 1) * this._AdventuresUIGrid.cellWidth;
        return Mathf.Abs(this._AdventuresUIScrollView.transform.localPosition.x + borderX) <= 0.001f;
    }

    /// <summary>
    /// Returns the child with the smallest local x; on ties the earlier sibling wins. Null for a
    /// null or empty grid.
    /// </summary>
    Transform GetLeftBorder(Transform grid)
    {
        if (grid == null)
        {
            return null;
        }

        int childCount = grid.childCount;
        if (childCount == 0)
        {
            return null;
        }

        Transform left = grid.GetChild(0);
        for (int i = 1; i < childCount; i++)
        {
            Transform item = grid.GetChild(i);
            if (item.localPosition.x < left.localPosition.x)
            {
                left = item;
            }
        }

        return left;
    }

    /// <summary>
    /// Returns the child with the largest local x; on ties the earlier sibling wins. Null for a
    /// null or empty grid.
    /// </summary>
    Transform GetRightBorder(Transform grid)
    {
        if (grid == null)
        {
            return null;
        }

        int childCount = grid.childCount;
        if (childCount == 0)
        {
            return null;
        }

        Transform right = grid.GetChild(0);
        for (int i = 1; i < childCount; i++)
        {
            Transform item = grid.GetChild(i);
            if (item.localPosition.x > right.localPosition.x)
            {
                right = item;
            }
        }

        return right;
    }

    /// <summary>
    /// First persistence item in sibling order, or null if there is none.
    /// </summary>
    Transform GetFirstPersistence()
    {
        int adventureCount = _AdventuresUIGrid.transform.childCount;
        if (adventureCount == 0)
        {
            return null;
        }

        for (int i = 0; i < adventureCount; i++)
        {
            Transform child = _AdventuresUIGrid.transform.GetChild(i);
            if (child != null)
            {
                MapItem item = child.GetComponent<MapItem>();
                if (item != null && item.IsPersistence)
                {
                    return item.transform;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// First main-map item in sibling order, or null if there is none.
    /// </summary>
    Transform GetMainMap()
    {
        int adventureCount = _AdventuresUIGrid.transform.childCount;
        if (adventureCount == 0)
        {
            return null;
        }

        for (int i = 0; i < adventureCount; i++)
        {
            Transform child = _AdventuresUIGrid.transform.GetChild(i);
            if (child != null)
            {
                MapItem item = child.GetComponent<MapItem>();
                if (item != null && item.IsMainMap)
                {
                    return item.transform;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first item with the highest MapId above 0. An empty grid, or all ids 0 or below,
    /// leaves target null and throws here.
    /// </summary>
    Transform GetMaxIdMapAdventures()
    {
        List<Transform> modelItemList = _AdventuresUIGrid.GetChildList();

        int maxId = 0;
        MapItem target = null;

        if (modelItemList != null && modelItemList.Count > 0)
        {
            for (int i = 0; i < modelItemList.Count; i++)
            {
                MapItem item = modelItemList[i].GetComponent<MapItem>();

                if (item != null)
                {
                    if (item.MapId > maxId)
                    {
                        maxId = item.MapId;
                        target = item;
                    }
                }
            }
        }

        return target.transform;
    }

    /// <summary>
    /// Searches this grid first, then the event grid, and the out flag reports which grid held the
    /// current map. Returns null with false when neither does.
    /// </summary>
    Transform GetCurrentMapGo(out bool isEvent)
    {
        List<Transform> modelItemList = _AdventuresUIGrid.GetChildList();

        if (modelItemList != null && modelItemList.Count > 0)
        {
            for (int i = 0; i < modelItemList.Count; i++)
            {
                MapItem item = modelItemList[i].GetComponent<MapItem>();

                if (item != null && item.IsCurrentMap())
                {
                    isEvent = false;
                    return modelItemList[i];
                }
            }
        }

        modelItemList.Clear();
        modelItemList = _EventMapUIGrid.GetChildList();

        if (modelItemList != null && modelItemList.Count > 0)
        {
            for (int i = 0; i < modelItemList.Count; i++)
            {
                MapItem item = modelItemList[i].GetComponent<MapItem>();

                if (item != null && item.IsCurrentMap())
                {
                    isEvent = true;
                    return modelItemList[i];
                }
            }
        }

        isEvent = false;
        return null;
    }

    /// <summary>
    /// Returns the position of the item's MapId in the persistence list: 0 for a null item, and -1
    /// when the id is absent or the list is empty. BorderRefresh treats -1 like home, whose
    /// neighbours are the first and last persistence maps.
    /// </summary>
    int GetAdventuresMapIndex(MapItem item)
    {
        if (item == null)
        {
            return 0;
        }

        List<DecorationModel> decorationModels = Jalsarix.MonoSingleton<EventManager>.Instance.PersistenceDecorationModels;
        if (decorationModels != null && decorationModels.Count > 0)
        {
            for (int i = 0; i < decorationModels.Count; i++)
            {
                if (decorationModels[i].id == item.MapId)
                {
                    return i;
                }
            }
        }

        return -1;
    }
    
    /// <summary>
    /// The loop doesn't stop at a match, so when two items share an id, such as a persistence map
    /// and its copy, the last one in the list is centered. Returns false when nothing matches,
    /// letting the caller fall back to CurrentMapAutoCenter.
    /// </summary>
    bool CenterMapEvent(int mapid)
    {
        List<Transform> modelItemList = _AdventuresUIGrid.GetChildList();

        Transform target = null;

        if (modelItemList != null && modelItemList.Count > 0)
        {
            for (int i = 0; i < modelItemList.Count; i++)
            {
                MapItem item = modelItemList[i].GetComponent<MapItem>();

                if (item != null && item.MapId == mapid)
                {
                    target = item.transform;
                }
            }
        }

        if (target != null)
        {
            _AdventuresCenterOnChild.CenterOnImmediately(target);
            OnAdventuresUIScrollViewStoppedMoving();
            return true;
        }
        else
        {
            return false;
        }
    }
}
