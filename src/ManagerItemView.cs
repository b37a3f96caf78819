/*
 * Shows one hireable manager in the manager list and carries out its purchase. Init stores the
 * ManagerViewModel and the parent UITable and UIScrollView, then InitView fills icons, text and
 * price and wires the hire button. A click spends money or claimed angels, applies the manager's
 * effect through HandleManagerType and starts the end animation. While isOnAnim is set, Update
 * keeps repositioning the table, and the animation callback destroys the item and sends
 * MANAGER_REMOVE with the manager ID. Notifications carrying this item's ID either flip its
 * affordability or finish an angel purchase.
 */
using UnityEngine;
using Jalsarix;
using Logic.Localization;

public class ManagerItemView : PinItemViewBase
{
    #region fields
    [SerializeField]
    private UISprite _ManagerIcon;
    [SerializeField]
    private UISprite _ProductIcon;
    [SerializeField]
    private UISprite _ProductIconBG;
    [SerializeField]
    private UILabel _Name;
    [SerializeField]
    private UILabel _DescriptionEN;
    [SerializeField]
    private UILabel _DescriptionCN;
    [SerializeField]
    private UILabel _Price;
    [SerializeField]
    private GameObject _HireBtn;
    [SerializeField]
    private UISprite _HireSprite;
    
    [SerializeField]
    private UISprite _CurrencyMark;
    [SerializeField]
    private UISprite _AngelMark;

    [SerializeField]
    private UIAtlas _MainAtlas;

    /// <summary>
    /// Format patterns filled with the manager ID or the business ID to pick sprites by name.
    /// </summary>
    private const string sprite_manager = "Manager_Img_{0}";
    private const string sprite_bussiness = "group_{0}";
    private const string sprite_allUpgrade = "Upgrade_BuyAll_Icon";
    private const string sprite_buy_disable = "Manager_Button2";
    private const string sprite_buy_enable = "Manager_Button";

    private const string desc_upgradeAll = "解锁一键升级按钮";

    /// <summary>
    /// Its index-1 callback, set in InitView, is what destroys the item; RemoveSelf only starts it
    /// playing.
    /// </summary>
    [SerializeField]
    private WindowTweenAnim _EndAnim;// 处理结束的动画

    private ManagerViewModel managerViewModel;
    private DirectorManager directorManager;

    private UITable _ParentGrid;
    private UIScrollView _ParentScrollView;
    /// <summary>
    /// Also makes ClickItem return at once, so a second purchase can't start while the item is
    /// being removed.
    /// </summary>
    private bool isOnAnim = false;// 是否是结束动画状态

    /// <summary>
    /// Manager type whose effect enables the all-upgrade button; it selects the alternate layout in
    /// InitView and its own branch in HandleManagerType.
    /// </summary>
    private const int allupgrade_type = 4;
    #endregion

    void Update()
    {
        // Runs every frame during the end animation so the table and scroll view follow the item
        // as it animates out; _ParentGrid is null until Init runs.
        if(isOnAnim && _ParentGrid != null)
        {
            _ParentGrid.Reposition();
            _ParentScrollView.ResetPosition();
        }
    }

    #region public methods
    public void Init(ManagerViewModel viewModel)
    {
        // 找到父节点的UITable Grid
        _ParentGrid = gameObject.transform.parent.GetComponent<UITable>();
        // The scroll view is looked up two levels up: the item's parent is the table, and the
        // table's parent holds the scroll view.
        _ParentScrollView = gameObject.transform.parent.parent.GetComponent<UIScrollView>();
        managerViewModel = viewModel;
        directorManager = Singleton<InstanceManager>.Instance.DirectorManager;
        InitView();
    }
    protected override System.Collections.Generic.List<uint> AddNotify()
    {
        notifyList.Add(NotificationName.MANAGERITEM_LOCKSTATE);
        notifyList.Add(NotificationName.MANAGERITEM_BUY_ANGEL);
        return base.AddNotify();
    }
    protected override void HandleNoti(Notification notification)
    {
        if (notification.name == NotificationName.MANAGERITEM_LOCKSTATE)
        {
            // param[0] is cast straight to int, so the sender must pass a boxed int ID; items with
            // other IDs ignore the notice.
            int id = (int)notification.param[0];
            if(id == managerViewModel.ID)
            {
                // Passing true inverts IsAfford instead of recomputing it, so two notices for the
                // same ID bring it back to its first value.
                UpdateManagerLockState(true);
            }
        }
        else if (notification.name == NotificationName.MANAGERITEM_BUY_ANGEL)
        {
            int id = (int)notification.param[0];
            if (id == managerViewModel.ID)
            {
                // Completes an angel purchase through the same spend, apply and remove steps as
                // the direct path in ClickItem.
                HandelBuyAngel();
            }
        }
        base.HandleNoti(notification);
    }
    #endregion

    #region private methods
    private void InitView()
    {
        // 找到父节点的UITable Grid
        _ParentGrid = gameObject.transform.parent.GetComponent<UITable>();
        if (managerViewModel.Type == allupgrade_type)
        {
            //一键升级经理
            LoadAllUpgradeManagerView();
        }
        else
        {
            LoadNormalManagerView();
        }

        // 设置回调
        UIEventListener.Get(_HireBtn).onClick = this.ClickItem;
        // 初始化时检查
        UpdateManagerLockState(false);

        // The removal callback is bound to index 1 of the tween animation, which RemoveSelf plays.
        _EndAnim.SetAnimaCallBakcByIndex(1, OnRemoveAnimationEnd);
    }

    /// <summary>
    /// 动画结束时回调
    /// </summary>
    private void OnRemoveAnimationEnd()
    {
        isOnAnim = false;
        // Repositioning after the destroy lets the remaining items close the gap, and
        // MANAGER_REMOVE lets ManagerView decide whether to show its empty-list characters.
        NGUITools.Destroy(this.gameObject);
        this._ParentGrid.Reposition();
        this._ParentScrollView.ResetPosition();
        NotificationManager.Instance.SendNotification(NotificationName.MANAGER_REMOVE, managerViewModel.ID);
    }

    private void LoadNormalManagerView()
    {
        _ManagerIcon.spriteName = string.Format(sprite_manager, managerViewModel.ID);
        _ProductIcon.spriteName = string.Format(sprite_bussiness, managerViewModel.BusinessId);
        LocalizationUtil.ApplyLocalization(_Name, managerViewModel.LocalizationKey);
        _DescriptionEN.text = managerViewModel.Description;
        _DescriptionCN.text = managerViewModel.Description;

        // Both labels get the same text and only the one for the current language stays active;
        // for any language other than EN or CN both are hidden.
        _DescriptionEN.gameObject.SetActive(MonoSingleton<LocalizationManager>.Instance.CurLanguage == LanguageEnum.EN);
        _DescriptionCN.gameObject.SetActive(MonoSingleton<LocalizationManager>.Instance.CurLanguage == LanguageEnum.CN);
        // PrizeType 1 is priced in currency and 2 in angels; any other value leaves the marks and
        // price label as the prefab set them.
        if (managerViewModel.PrizeType == 1)
        {
            _CurrencyMark.gameObject.SetActive(true);
            _AngelMark.gameObject.SetActive(false);
            _Price.text = BigNumberExtension.GetBigNumberStrNoDecimal(managerViewModel.Price,false,true);
        }
        else if (managerViewModel.PrizeType == 2)
        {
            _CurrencyMark.gameObject.SetActive(false);
            _AngelMark.gameObject.SetActive(true);
            _Price.text = BigNumberExtension.GetBigNumberStrNoDecimal(managerViewModel.Price,false,true);
        }
    }

    private void LoadAllUpgradeManagerView()
    {
        // The all-upgrade sprite is looked up in _MainAtlas, so the atlas is switched before the
        // sprite name is set.
        _ProductIcon.atlas = _MainAtlas;
        _ManagerIcon.spriteName = string.Format(sprite_manager, managerViewModel.ID);
        _ProductIcon.spriteName = sprite_allUpgrade;
        LocalizationUtil.ApplyLocalization(_Name, managerViewModel.LocalizationKey);
        _DescriptionEN.text = desc_upgradeAll;
        _DescriptionCN.text = desc_upgradeAll;

        _DescriptionEN.gameObject.SetActive(MonoSingleton<LocalizationManager>.Instance.CurLanguage == LanguageEnum.EN);
        _DescriptionCN.gameObject.SetActive(MonoSingleton<LocalizationManager>.Instance.CurLanguage == LanguageEnum.CN);

        // This layout always shows the angel mark whatever PrizeType holds, while ClickItem still
        // charges according to PrizeType.
        _CurrencyMark.gameObject.SetActive(false);
        _AngelMark.gameObject.SetActive(true);
        _Price.text = BigNumberExtension.GetBigNumberStrNoDecimal(managerViewModel.Price,false,true);
    }

    private void ClickItem(GameObject go)
    {
        // Blocks any purchase while the removal animation plays.
        if (isOnAnim)
            return;

        // The click sound plays before the checks, so it also sounds on a disabled button.
        Singleton<SoundManager>.Instance.playButtonClip();
        if (!managerViewModel.IsAfford)
        {
            return;
        }
        if (!managerViewModel.IsPropertyUnlocked)
        {
            return;
        }
        if (managerViewModel.PrizeType == 1)
        {
            // IsAfford above is the only affordability test on this path.
            Singleton<InstanceManager>.Instance.MoneyManager.MinusUserMoney(managerViewModel.Price);
            HandleManagerType();

            RemoveSelf();
        }
        else if (managerViewModel.PrizeType == 2)
        {
            BigNumber claimedAngel = Singleton<InstanceManager>.Instance.AngelManager.TotalClaimedAngel;
            // Example: with a price of 10 and 30 claimed angels this test passes; 10 × 4 = 40 ≥
            // 30, so the confirmation window opens instead of buying. With 50 claimed, 40 < 50 and
            // the purchase goes straight through. Below the price nothing happens.
            if (claimedAngel >= managerViewModel.Price)
            {
                BigNumber prize = managerViewModel.Price * 4;
                if(prize >= claimedAngel){
                    ShowWindowData param = new ShowWindowData();
                    // The window receives a clone of the price together with the manager ID.
                    param.contextData = WindowContextData_AngelCost.ManagerCostContextData(managerViewModel.Price.Clone() as BigNumber,managerViewModel.ID);
                    GameUIUtils.OnShowWindow(WindowID.WindowID_AngelCostRemind, param);

                    return;
                }
                HandelBuyAngel();
            }
        }
    }

    public void UpdateManagerLockState(bool isStateChange)
    {
        // Called with false at init to apply the current state, and with true on a lock-state
        // notice to invert IsAfford first.
        if (isStateChange)
            managerViewModel.IsAfford = !managerViewModel.IsAfford;
        if (managerViewModel.IsAfford && managerViewModel.IsPropertyUnlocked)
        {
            // The ID is recorded with DirectorManager each time the item shows as hireable.
            directorManager.AddHasWatchedId(managerViewModel.ID);
            _HireSprite.spriteName = sprite_buy_enable;
        }
        else
        {
            _HireSprite.spriteName = sprite_buy_disable;
        }
    }

    private void HandleManagerType()
    {

        // Type 1 sends the business ID as a string, types 2 and 3 send the whole model, and the
        // all-upgrade type sets the level flag and refreshes the upgrade buttons; any other type
        // applies no effect, but the item is still paid for and removed.
        switch (managerViewModel.Type)
        {
            case 2:
                //current & speedup
                NotificationManager.Instance.SendNotification(NotificationName.MANAGER_CASH_DIRECTOR, managerViewModel);
                break;

            case 1:
                //product
                NotificationManager.Instance.SendNotification(NotificationName.MANAGER_BUSINESS_DIRECTOR, managerViewModel.BusinessId.ToString());
                break;
            case 3:
                //crate drop
                NotificationManager.Instance.SendNotification(NotificationName.MANAGER_CRATE_DIRECTOR, managerViewModel);
                break;
            case allupgrade_type:
                //allupgrade
                Jalsarix.Singleton<LevelDataManager>.Instance.AllUpgradeEnable = true;
                Singleton<InstanceManager>.Instance.ProductUpgradeManager.RefreshAllUpgradeState();
                break;
        }
    }

    private void HandelBuyAngel()
    {
        // Spends angels, applies the effect, then starts removal; both angel paths run these steps
        // in this order.
        Singleton<InstanceManager>.Instance.AngelManager.MinusClaimedAngel(managerViewModel.Price);
        HandleManagerType();

        RemoveSelf();
    }
    #endregion

    private void RemoveSelf()
    {
        // Without an end animation nothing is removed and isOnAnim stays false.
        if (_EndAnim != null)
        {
            _EndAnim.Play();
            isOnAnim = true;
        }
    }

    protected override void OnItemDestroy()
    {
    }

    protected override void OnItemStart()
    {
    }
}
