/*
 * Draws one upgrade from its view model: it looks the upgrade up by id in the CSV data, names what
 * it improves and greys out the buy button while locked. A click buys at once, except for an angel
 * upgrade whose price is a large share of the angels held, which first opens a confirm dialog.
 * That dialog's confirmation comes back as OnAngelUpgradeConfirm with the id, and any item with
 * that id then runs Buy. After a successful purchase the item notifies the window to rebuild its
 * tab.
 */
using UnityEngine;
using Jalsarix;

/// <summary>
/// One upgrade not bought yet on the cash or angel tab of the upgrade window: what it improves,
/// its price and a buy button, dimmed while it cannot be paid for. A purchase redraws the list.
/// </summary>
public class UpgradeItemView : PinItemViewBase
{
    [SerializeField]
    private UISprite _ProductIcon;
    [SerializeField]
    private UILabel _Name;
    [SerializeField]
    private UILabel _Description;
    [SerializeField]
    private UILabel _Price;
    [SerializeField]
    private GameObject _BuyBtn;
    [SerializeField]
    private UISprite _BuySprite;

    private const string sprite_bussiness = "group_{0}";
    private const string sprite_allUpgrade = "Upgrade_BuyAll_Icon";
    private const string sprite_buy_disable = "Manager_Button2";
    private const string sprite_buy_enable = "Manager_Button";
    private const string name_all = "All businesses";
    private const string name_angel = "Angels";

    /// <summary>
    /// Sent after a purchase of a cash upgrade.
    /// </summary>
    private const uint NOTIFY_UPGRADE_SHOW_ANIM_END = 129u;
    /// <summary>
    /// Sent after a purchase of an angel upgrade.
    /// </summary>
    private const uint NOTIFY_ANGEL_UPGRADE_SHOW_ANIM_END = 130u;

    /// <summary>
    /// Set by Init. HandleNoti and the buy path read its id and type.
    /// </summary>
    private UpgradeViewModel viewModel;

    protected override void OnItemDestroy()
    {
    }

    protected override void OnItemStart()
    {
    }

    public void Init(UpgradeViewModel model)
    {
        viewModel = model;
        // The upgrade row is found by the view model's id, and every field below is drawn from it.
        UpgradeModel upgrade = Singleton<InstanceManager>.Instance.CSVModelManager.UpgradeModels.Find(data => data.id == model.id);

        string name;
        // Two special product ids share one icon. Any other id names a business, drawn from sprite
        // group_{id}, so product 3 uses "group_3".
        if (upgrade.product_id == GameConst.ALL_INDUSTRIES)
        {
            name = name_all;
            _ProductIcon.spriteName = sprite_allUpgrade;
        }
        else if (upgrade.product_id == GameConst.ANGELL_INDUSTRIES)
        {
            name = name_angel;
            _ProductIcon.spriteName = sprite_allUpgrade;
        }
        else
        {
            name = Singleton<InstanceManager>.Instance.CSVModelManager.ProductDataConfigs.Find(data => data.id == upgrade.product_id).name;
            _ProductIcon.spriteName = string.Format(sprite_bussiness, upgrade.product_id);
        }
        _Name.text = name;

        // The checks run in order and the first match wins: adding a product, then an angel-markup
        // upgrade, then a speed upgrade, and anything else reads as profit. A value of 3 reads
        // "<name> profit x3".
        if (upgrade.type == GameConst.UPGRADE_ANGEL_ADD_PRODUCT)
        {
            _Description.text = string.Format("+{0} {1}", upgrade.value, name);
        }
        else if (upgrade.product_id == GameConst.ANGELL_INDUSTRIES)
        {
            // The value is added to the angel markup: 0.01 is one percent more per angel.
            _Description.text = string.Format("Angel effectiveness +{0}%", upgrade.value * 100);
        }
        else if (upgrade.type == GameConst.UPGRADE_EFFECTIVENESS || upgrade.type == GameConst.UPGRADE_ANGEL_EFFECTIVENESS)
        {
            _Description.text = string.Format("{0} speed x{1}", name, upgrade.value);
        }
        else
        {
            _Description.text = string.Format("{0} profit x{1}", name, upgrade.value);
        }

        _Price.text = upgrade.price.ToString();
        // The dimmed sprite only shows the locked state; clicks stay wired either way.
        _BuySprite.spriteName = model.islocked ? sprite_buy_disable : sprite_buy_enable;
        UIEventListener.Get(_BuyBtn).onClick = OnClickBuy;
    }

    protected override System.Collections.Generic.List<uint> AddNotify()
    {
        notifyList.Add(NotifyTypes.OnAngelUpgradeConfirm);
        return base.AddNotify();
    }

    protected override void HandleNoti(Notification notification)
    {
        // The angel reminder confirmed the upgrade with this id.
        if (notification.name == NotifyTypes.OnAngelUpgradeConfirm && (int)notification.param[0] == viewModel.id)
        {
            Buy();
        }
        // Buy runs before the base handler sees the notification.
        base.HandleNoti(notification);
    }

    private void OnClickBuy(GameObject go)
    {
        // Only angel upgrades can ask for confirmation; cash upgrades always go straight to Buy.
        if (viewModel is UpgradeAngelViewModel)
        {
            BigNumber price = Singleton<InstanceManager>.Instance.CSVModelManager.UpgradeModels.Find(data => data.id == viewModel.id).price;
            BigNumber claimedAngel = Singleton<InstanceManager>.Instance.AngelManager.TotalClaimedAngel;
            // As for managers: a price of a quarter or more of the angels held asks first.
            if (claimedAngel >= price && price * 4 >= claimedAngel)
            {
                ShowWindowData param = new ShowWindowData();
                param.contextData = WindowContextData_AngelCost.UpgradeCostContextData(price.Clone() as BigNumber, viewModel.id);
                // Returns without buying; the purchase happens when the dialog's confirmation
                // notification arrives.
                GameUIUtils.OnShowWindow(WindowID.WindowID_AngelCostRemindDialog, param);
                return;
            }
        }
        Buy();
    }

    private void Buy()
    {
        // On a failed purchase nothing happens: no sound and no redraw.
        if (!Singleton<InstanceManager>.Instance.ProductUpgradeManager.BuyUpgrade(viewModel.id))
        {
            return;
        }
        Singleton<SoundManager>.Instance.playButtonClip();
        // The window rebuilds the tab the upgrade was on, without it.
        if (viewModel is UpgradeAngelViewModel)
        {
            NotificationManager.Instance.SendNotification(NOTIFY_ANGEL_UPGRADE_SHOW_ANIM_END);
        }
        else
        {
            // The cash notification carries a true argument; the angel one is sent without one.
            NotificationManager.Instance.SendNotification(NOTIFY_UPGRADE_SHOW_ANIM_END, true);
        }
    }
}
