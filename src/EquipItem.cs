/*
 * Card for one suit in an equipment slot, showing either the item (rarity stars, icon,
 * description, count progress, equip menu) or an empty slot with an add button. InitComponents
 * looks up the child nodes once, and both Init and Start call it, so Init works even before Start.
 * Init stores the models and flags and draws the card, while RefreshItemView reloads the view
 * model from SuitManager and redraws. A click opens the detail view, equips through SuitManager
 * and broadcasts EQUIP_STATU_CHANGE, or requests this SlotPos from the career window; leaving the
 * inventory tab can clear the red dot.
 */
using UnityEngine;
using Jalsarix;
using Logic.Localization;

public class EquipItem : PinItemViewBase
{
    /// <summary>
    /// Sent as the sender tag with add-button slot requests.
    /// </summary>
    public static string TAG = "EquipItem";
    private UISprite _ItemBgSprite;
    private UISprite _SceneTagSprite;
    private UILabel _SceneTagLabel;

    private Transform[] _Stars;
    private UISprite _Icon;
    private UILabel _Des;

    private UILabel _ProgressNum;
    private UISprite _ProgressSprite;

    private GameObject _EquipBtn;
    private Transform _EquipedTrans;

    private GameObject _ItemBtn;

    private GameObject _AddEquipBtn;

    //装备槽位
    private UILabel _EquipSlotPositionLabel;

    private GameObject _EmptyRoot;
    private GameObject _ItemRoot;
    private GameObject _MenuRoot;

    private GameObject _Reddot;

    /// <summary>
    /// Card backgrounds chosen by whether the suit is equipped.
    /// </summary>
    private const string EQUIP_ITEM_BG_EQUIPED = "Career_Swag_Card3";
    private const string EQUIP_ITEM_BG_NO_EQUIPED = "Career_Inventory_Card";

    /// <summary>
    /// Guards InitComponents so the lookups and click bindings happen only once.
    /// </summary>
    bool hasInitComponents = false;

    private SuitModel _suitModel;
    private SuitViewModel _suitViewModel;

    /// <summary>
    /// _allowEquip shows the menu and enables the red dot; _canSwap is only forwarded to the detail
    /// view.
    /// </summary>
    bool _allowEquip;
    bool _canSwap;

    private bool _hasInited = false;

    /// <summary>
    /// Slot index sent with the add-button request; it is set by the owner of the card, not here.
    /// </summary>
    public int SlotPos { get; set; }
    public SuitModel CurSuitModel { get { return _suitModel; } }

    public bool HasInited { get { return _hasInited; } }

    protected override void OnItemDestroy()
    {
    }

    protected override void OnItemStart()
    {
        InitComponents();
    }

    private void InitComponents()
    {

        if (hasInitComponents)
            return;

        // Item, Menu, Empty and red are required children; Stars is optional.
        var itemRoot = transform.Find("Item");
        var menuRoot = transform.Find("Menu");
        var emptyRoot = transform.Find("Empty");
        this._EmptyRoot = emptyRoot.gameObject;
        _ItemRoot = itemRoot.gameObject;
        _MenuRoot = menuRoot.gameObject;

        _Reddot = transform.Find("red").gameObject;
        _ItemBgSprite = itemRoot.transform.Find("ItemBg").GetComponent<UISprite>();
        _ItemBtn = _ItemBgSprite.gameObject;


        _SceneTagSprite = itemRoot.transform.Find("SceneTagSprite").GetComponent<UISprite>();
        _SceneTagLabel = itemRoot.transform.Find("SceneTagLabel").GetComponent<UILabel>();

        // Three fixed star slots; entries stay null when Stars or a single star node is missing.
        _Stars = new Transform[3];
        var starsNode = itemRoot.transform.Find("Stars");
        if (starsNode != null)
        {
            _Stars[0] = starsNode.transform.Find("Star_1");
            _Stars[1] = starsNode.transform.Find("Star_2");
            _Stars[2] = starsNode.transform.Find("Star_3");
        }
        _Icon = itemRoot.transform.Find("Icon").GetComponent<UISprite>();
        _Des = itemRoot.transform.Find("Des").GetComponent<UILabel>();

        _ProgressNum = itemRoot.transform.Find("ProgressNum").GetComponent<UILabel>();
        _ProgressSprite = itemRoot.transform.Find("Progress").GetComponent<UISprite>();

        if (menuRoot != null)
        {
            _EquipBtn = menuRoot.transform.Find("EquipBtn").gameObject;
            _EquipedTrans = menuRoot.transform.Find("Equiped");
            _equipedLabel = _EquipedTrans.Find("Label").GetComponent<UILabel>();
            _notEquipedLabel = _EquipBtn.transform.Find("Label").GetComponent<UILabel>();
            // CN gets Chinese labels and every other language English.
            _equipedLabel.text = LocalizationManager.Instance.CurLanguage == LanguageEnum.CN ? "已装备" : "Equiped";
            _notEquipedLabel.text = LocalizationManager.Instance.CurLanguage == LanguageEnum.CN ? "装备" : "Equip";
        }

        if (emptyRoot != null)
        {
            _AddEquipBtn = emptyRoot.transform.Find("Add").gameObject;
            _EquipSlotPositionLabel = emptyRoot.transform.Find("Position").GetComponent<UILabel>();
            if (_AddEquipBtn != null)
            {
                UIEventListener.Get(_AddEquipBtn).onClick = OnAddEquipBtnClick;
            }
        }
        if (_ItemBtn != null)
        {
            UIEventListener.Get(_ItemBtn).onClick = OnItemClick;
        }
        if (_EquipBtn != null)
        {
            UIEventListener.Get(_EquipBtn).onClick = OnEquipBtnClick;
        }
        // Relies on the Empty node, since _EquipSlotPositionLabel is found only under it.
        _EquipSlotPositionLabel.color = Singleton<InstanceManager>.Instance.SuitManager.CurrentEquipSlotPositionLabelColor();
        hasInitComponents = true;
    }

    private void OnItemClick(GameObject go)
    {
        if (_suitModel != null)
        {
            Singleton<SoundManager>.Instance.playButtonClip();
            // Clicks on an empty card do nothing; the red dot is cleared once the detail view is
            // requested.
            View.Feature.Equipment.EquipmentDetailView.ShowEquipmentDetailView(_suitModel, _canSwap);
            ResetRedDotStatu();
        }
    }
    void ResetRedDotStatu()
    {
        _Reddot.SetActive(false);
    }

    UILabel _equipedLabel;
    UILabel _notEquipedLabel;
    private void OnEquipBtnClick(GameObject go)
    {
        Singleton<SoundManager>.Instance.playButtonClip();
        if (_suitModel != null)
        {
            // SuitManager picks the slot for this suit, and the same index selects the English
            // slot name for the log action {slot}_{label_name}, with an empty label when there is
            // no view model.
            int suitPosition = Singleton<InstanceManager>.Instance.SuitManager.SuitEquipPosition(_suitModel);
            Singleton<InstanceManager>.Instance.SuitManager.EquipModel(suitPosition, _suitModel);
            this.RefreshEquipItem();
            ResetRedDotStatu();

            NotificationManager.Instance.SendNotification(NotificationName.EQUIP_STATU_CHANGE, _suitModel, suitPosition);

            var part = SuitConst.EQUIP_SLOT_POS_NAME_EN[suitPosition];
            var labelName = _suitViewModel == null ? string.Empty : _suitViewModel.label_name;
            var eventLog = string.Format("{0}_{1}", part, labelName);
            Singleton<EventLogger>.Instance.LogEventTotal("swag_suit", "action", eventLog);
        }
    }

    private void OnAddEquipBtnClick(GameObject go)
    {
        // Sends this card's slot with TAG; CareerView turns it into a switch to the inventory tab
        // carrying that position.
        NotificationManager.Instance.SendNotification(NotificationName.UPDATE_INVENTORY_PANEL_POPUP_LIST, SlotPos, EquipItem.TAG);
    }

    public void Init(SuitModel model, SuitViewModel viewModel, bool allowEquip = true, bool canSwap = false)
    {
        this.InitComponents();
        this._suitModel = model;
        this._suitViewModel = viewModel;
        this._allowEquip = allowEquip;
        this._canSwap = canSwap;
        RefreshEquipItem();
        // allowEquip is passed in here; RefreshItemView later refreshes with the stored flag.
        this.RefreshRedDot(model, allowEquip);

        this._hasInited = true;
    }

    public void RefreshItemView()
    {
        // Refetches the view model for the stored suit, then redraws with the flags saved by Init.
        _suitViewModel = Singleton<InstanceManager>.Instance.SuitManager.GetSuitViewModel(_suitModel);
        RefreshEquipItem();
        RefreshRedDot(_suitModel, _allowEquip);
    }

    private void RefreshRedDot(SuitModel model, bool allowEquip = true)
    {
        if (model == null)
            return;
        // Shown only when equipping is allowed and the suit's status is not Used; a null model
        // leaves the dot as it is.
        if (allowEquip && model.saveModel.statu != SuitStatu.Used)
        {
            _Reddot.SetActive(true);
        }
        else
        {
            _Reddot.SetActive(false);
        }
    }

    public void RefreshEquipItem()
    {
        // Both models are needed to draw the item; otherwise the card switches to its empty
        // layout.
        if (_suitModel != null && _suitViewModel != null)
        {
            _SceneTagSprite.spriteName = _suitViewModel.sprite_category;
            _SceneTagLabel.text = _suitViewModel.label_category;
            //设置星星
            for (int i = 0; i < _Stars.Length; i++)
            {
                if (_Stars[i] != null)
                {
                    // For example, rarity 2 shows Star_1 and Star_2 and hides Star_3.
                    _Stars[i].gameObject.SetActive(_suitViewModel.rarity > i);
                }
            }
            _Des.text = _suitViewModel.label_description_simple;
            _Icon.spriteName = _suitViewModel.sprite_icon;
            //设置进度条

            _ProgressNum.text = string.Format("{0}/{1}", _suitModel.saveModel.number, _suitViewModel.maxNumber);
            // A count of 3 out of maxNumber 5 shows 3/5 and fills 0.6; a count above the max still
            // fills at most 1.
            float per = Mathf.Clamp01((_suitModel.saveModel.number * 1f) / _suitViewModel.maxNumber);
            _ProgressSprite.fillAmount = per;

            _EmptyRoot.SetActive(false);
            _MenuRoot.SetActive(_allowEquip);
            _ItemRoot.SetActive(true);
            // Equipped suits show the Equiped mark and the equipped background in place of the
            // button.
            _EquipBtn.SetActive(!_suitModel.viewConfig.equiped);
            _EquipedTrans.gameObject.SetActive(_suitModel.viewConfig.equiped);

            _ItemBgSprite.spriteName = _suitModel.viewConfig.equiped ? EQUIP_ITEM_BG_EQUIPED : EQUIP_ITEM_BG_NO_EQUIPED;
        }
        else
        {
            _ItemRoot.SetActive(false);
            _MenuRoot.SetActive(false);
            _EmptyRoot.SetActive(true);
        }
    }

    public void SetEmptyEquipPos(string slotPosStr)
    {
        if (_EquipSlotPositionLabel != null)
        {
            // Only the label text is set; the caller supplies the slot name.
            _EquipSlotPositionLabel.text = slotPosStr;
        }
    }

    /// <summary>
    /// 是否是指定类型的
    /// </summary>
    /// <param name="suitType">Suit type.</param>
    public bool IsType(int suitType)
    {
        if (_suitModel != null)
        {
            return _suitModel.configModel.type == suitType;
        }
        // An empty card never matches any type.
        return false;
    }

    public bool IsSameEquip(SuitModel model)
    {
        // Two suits are the same when eventId and uniqueID both match; both this card's model and
        // the argument must be non-null.
        return model.saveModel.eventId == _suitModel.saveModel.eventId && model.saveModel.uniqueID == _suitModel.saveModel.uniqueID;
    }

    protected override System.Collections.Generic.List<uint> AddNotify()
    {
        notifyList.Add(NotificationName.SWITCH_CAREER_PANEL_TO);
        return base.AddNotify();
    }

    protected override void HandleNoti(Notification notification)
    {
        base.HandleNoti(notification);
        switch (notification.name)
        {
            case NotificationName.SWITCH_CAREER_PANEL_TO:
                if (notification.param != null && notification.param.Length > 0)
                {
                    var menuTab = (CareerMenuTab)notification.param[0];
                    // Leaving for any tab other than Inventory hides this card's dot, but only
                    // when SuitManager reports no pending inventory update.
                    if (menuTab != CareerMenuTab.Inventory)
                    {
                        if (!Singleton<InstanceManager>.Instance.SuitManager.InvertoryItemHaveUpdate)
                        {
                            ResetRedDotStatu();
                        }
                    }
                }
                break;
        }
    }
}
