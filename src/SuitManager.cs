using System.Collections.Generic;
using Jalsarix;
using LitJson;
using Logic.Localization;
using UnityEngine;

/// <summary>
/// The player's suits (CSV/suit_config): those owned, the one worn at each equip slot (a
/// SuitConst.KEY_EQUIP_LOCATION_*) and how each is drawn. Owned suits, worn suits and the inventory
/// red dot are shared by every map and saved under their own keys; the bonuses of the worn suits
/// that apply on the current map go to BonusManager.
/// </summary>
public class SuitManager
{
    private const string SAVE_KEY = "SuitSaveData";
    private const string EQUIP_KEY = "SuitEquipData";
    private const string INVENTORY_UPDATE_KEY = "SuitInventoryUpdate";

    // 普通地图上空装备槽位文字的颜色；活动地图用其装饰配置的 suit_equip_color
    private static readonly Color EQUIP_SLOT_LABEL_COLOR = Color.white;

    private List<SuitModel> suitModels = new List<SuitModel>();

    private Dictionary<int, SuitModel> equipedSuits = new Dictionary<int, SuitModel>();

    // 已计入 BonusManager 天使加成的值，换装时先减去再加上新值
    private float appliedAngelBonus;

    public SuitManager()
    {
        List<Suit_configcsvModel> configs = Singleton<InstanceManager>.Instance.CSVModelManager.SuitConfigs;
        string json = PlayerPrefs.GetString(SAVE_KEY, "");
        if (!string.IsNullOrEmpty(json))
        {
            foreach (SuitSaveModel saveModel in JsonMapper.ToObject<List<SuitSaveModel>>(json))
            {
                suitModels.Add(new SuitModel
                {
                    configModel = configs.Find(config => config.id == saveModel.uniqueID),
                    saveModel = saveModel,
                    viewConfig = new SuitViewConfig { showInGrid = true }
                });
            }
        }
        json = PlayerPrefs.GetString(EQUIP_KEY, "");
        if (!string.IsNullOrEmpty(json))
        {
            foreach (KeyValuePair<string, int> equip in JsonMapper.ToObject<Dictionary<string, int>>(json))
            {
                SuitModel suit = suitModels.Find(model => model.IdentifyID() == equip.Value);
                suit.viewConfig.equiped = true;
                equipedSuits[int.Parse(equip.Key)] = suit;
            }
        }
        ApplyBonus();
    }

    /// <summary>
    /// Whether the inventory has something new since the player last opened it.
    /// </summary>
    public bool InvertoryItemHaveUpdate
    {
        get { return PlayerPrefs.GetInt(INVENTORY_UPDATE_KEY, 0) == 1; }
    }

    public void ResetInventoryReddot()
    {
        PlayerPrefs.SetInt(INVENTORY_UPDATE_KEY, 0);
    }

    /// <summary>
    /// Marks every owned suit as seen (status idle). Returns whether any was new.
    /// </summary>
    public bool ResetSuitViewStatus()
    {
        bool changed = false;
        foreach (SuitModel suit in suitModels)
        {
            if (suit.saveModel.statu != SuitConst.SUIT_ITEM_STATUS_IDLE)
            {
                suit.saveModel.statu = SuitConst.SUIT_ITEM_STATUS_IDLE;
                changed = true;
            }
        }
        if (changed)
        {
            SaveSuits();
        }
        return changed;
    }

    /// <summary>
    /// Gives the player number copies of a suit (an event reward, "type_id_number"). A suit not
    /// owned yet becomes owned and new; an owned one gains the copies (status add) and sends 138
    /// (suit, slot) so the cards showing it refresh. Either way the inventory is flagged as
    /// updated, and 103 (top bar mark) and 142 (new cards) are sent.
    /// </summary>
    public SuitModel AddSuitModel(int uniqueId, int eventId = 0, int number = 1)
    {
        SuitModel suit = suitModels.Find(model => model.saveModel.uniqueID == uniqueId && model.saveModel.eventId == eventId);
        if (suit == null)
        {
            suit = new SuitModel
            {
                configModel = Singleton<InstanceManager>.Instance.CSVModelManager.SuitConfigs.Find(config => config.id == uniqueId),
                saveModel = new SuitSaveModel { uniqueID = uniqueId, eventId = eventId },
                viewConfig = new SuitViewConfig { showInGrid = true }
            };
            suitModels.Add(suit);
        }
        bool hadIt = suit.saveModel.owned;
        if (hadIt)
        {
            suit.saveModel.number += number;
            suit.saveModel.statu = SuitConst.SUIT_ITEM_STATUS_ADD;
        }
        else
        {
            // 首个不计数：持有 1 件时保存数为 0
            suit.saveModel.owned = true;
            suit.saveModel.number = number - 1;
            suit.saveModel.statu = SuitConst.SUIT_ITEM_STATUS_HASNEW;
        }
        SaveSuits();
        PlayerPrefs.SetInt(INVENTORY_UPDATE_KEY, 1);
        NotificationManager.Instance.SendNotification(103u);
        NotificationManager.Instance.SendNotification(142u);
        if (hadIt)
        {
            NotificationManager.Instance.SendNotification(138u, suit, SuitEquipPosition(suit));
        }
        return suit;
    }

    public List<SuitModel> AllOwnedSuit()
    {
        return suitModels.FindAll(suit => suit.saveModel.owned);
    }

    /// <summary>
    /// Orders the suits worn first, then by rarity, highest first, then by id, and writes each one's
    /// place to viewConfig.order.
    /// </summary>
    public void SortSuits(List<SuitModel> suits)
    {
        suits.Sort((a, b) =>
        {
            if (a.viewConfig.equiped != b.viewConfig.equiped)
            {
                return a.viewConfig.equiped ? -1 : 1;
            }
            if (a.configModel.rarity != b.configModel.rarity)
            {
                return b.configModel.rarity - a.configModel.rarity;
            }
            return a.IdentifyID() - b.IdentifyID();
        });
        for (int i = 0; i < suits.Count; i++)
        {
            suits[i].viewConfig.order = i;
        }
    }

    /// <summary>
    /// Shows in the grid (viewConfig.showInGrid) only the suits of the filter, a
    /// SuitConst.FILTER_KEY_*; returns how many are shown.
    /// </summary>
    public int FilterSuitsByProperty(ref List<SuitModel> suits, int property)
    {
        int count = 0;
        foreach (SuitModel suit in suits)
        {
            bool show;
            switch (property)
            {
                case SuitConst.FILTER_KEY_HATS:
                    show = suit.configModel.type == SuitConst.SUIT_TYPE_HAT;
                    break;
                case SuitConst.FILTER_KEY_JAKETS:
                    show = suit.configModel.type == SuitConst.SUIT_TYPE_JAKETS;
                    break;
                case SuitConst.FILTER_KEY_PANTS:
                    show = suit.configModel.type == SuitConst.SUIT_TYPE_PANTS;
                    break;
                case SuitConst.FILTER_KEY_TROPHYS:
                    show = suit.configModel.type == SuitConst.SUIT_TYPE_TROPHY;
                    break;
                case SuitConst.FILTER_KEY_SCENE:
                    show = suit.IsActivedInCurScene();
                    break;
                default:
                    show = true;
                    break;
            }
            suit.viewConfig.showInGrid = show;
            if (show)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// The suit worn at the equip slot, or null.
    /// </summary>
    public SuitModel EquipedSuitAtPosition(int position)
    {
        SuitModel suit;
        equipedSuits.TryGetValue(position, out suit);
        return suit;
    }

    /// <summary>
    /// The slot the suit goes to: its own for a hat, jacket or pants; for a trophy the trophy slot
    /// it is in, else the first free one, else the first.
    /// </summary>
    public int SuitEquipPosition(SuitModel model)
    {
        switch (model.configModel.type)
        {
            case SuitConst.SUIT_TYPE_HAT:
                return SuitConst.KEY_EQUIP_LOCATION_HAT;
            case SuitConst.SUIT_TYPE_JAKETS:
                return SuitConst.KEY_EQUIP_LOCATION_JAKETS;
            case SuitConst.SUIT_TYPE_PANTS:
                return SuitConst.KEY_EQUIP_LOCATION_PANTS;
        }
        for (int position = SuitConst.KEY_EQUIP_LOCATION_TROPHY_1; position <= SuitConst.KEY_EQUIP_LOCATION_TROPHY_3; position++)
        {
            SuitModel worn = EquipedSuitAtPosition(position);
            if (worn == null || worn == model)
            {
                return position;
            }
        }
        return SuitConst.KEY_EQUIP_LOCATION_TROPHY_1;
    }

    /// <summary>
    /// Wears the suit at the slot in place of the one there, takes it off any other slot, and
    /// applies the new bonuses.
    /// </summary>
    public void EquipModel(int position, SuitModel model)
    {
        foreach (KeyValuePair<int, SuitModel> equip in new List<KeyValuePair<int, SuitModel>>(equipedSuits))
        {
            if (equip.Value == model)
            {
                equipedSuits.Remove(equip.Key);
            }
        }
        SuitModel worn = EquipedSuitAtPosition(position);
        if (worn != null)
        {
            worn.viewConfig.equiped = false;
        }
        equipedSuits[position] = model;
        model.viewConfig.equiped = true;

        Dictionary<string, int> equipData = new Dictionary<string, int>();
        foreach (KeyValuePair<int, SuitModel> equip in equipedSuits)
        {
            equipData[equip.Key.ToString()] = equip.Value.IdentifyID();
        }
        PlayerPrefs.SetString(EQUIP_KEY, JsonMapper.ToJson(equipData));
        UpdateBonus();
    }

    public SuitViewModel GetSuitViewModel(SuitModel suit)
    {
        Suit_configcsvModel config = suit.configModel;
        LocalizationManager localization = LocalizationManager.Instance;
        return new SuitViewModel
        {
            sprite_category = config.sprite_category,
            label_category = localization.GetLocalizationValue(config.label_category),
            sprite_icon = config.sprite_icon,
            sprite_persentation = config.sprite_persentation,
            label_name = localization.GetLocalizationValue(config.label_name),
            label_description_detail = localization.GetLocalizationValue(config.label_description_detail),
            label_description_simple = localization.GetLocalizationValue(config.label_description_simple),
            rarity = config.rarity,
            maxNumber = config.maxNumber,
            eyeOffset = new Vector3(config.eye_offset_x, config.eye_offset_y, 0)
        };
    }

    public ClothModel GetClothModelByBodyName(string bodyName)
    {
        return Singleton<InstanceManager>.Instance.CSVModelManager.ClothModels.Find(model => model.body_name == bodyName);
    }

    /// <summary>
    /// The colour of an empty slot's name: the event or persistence map's decoration colour there,
    /// else the normal one.
    /// </summary>
    public Color CurrentEquipSlotPositionLabelColor()
    {
        Jalsarix.Event.EventManager eventManager = Jalsarix.MonoSingleton<Jalsarix.Event.EventManager>.Instance;
        if (LevelManager.Instance.isEventMap && eventManager.CurrentEventDecorationModel != null)
        {
            return eventManager.CurrentEventDecorationModel.suit_equip_color;
        }
        if (LevelManager.Instance.isPersistenceMap && eventManager.CurrentPersistenceDecorationModel != null)
        {
            return eventManager.CurrentPersistenceDecorationModel.suit_equip_color;
        }
        return EQUIP_SLOT_LABEL_COLOR;
    }

    /// <summary>
    /// The added revenue rate of the worn suits that apply on this map (0.25: +25%).
    /// </summary>
    public float TotalRevenueBonus
    {
        get { return TotalBonus(SuitConst.BONUS_TYPE_REVENUE); }
    }

    public float TotalSppedBonus
    {
        get { return TotalBonus(SuitConst.BONUS_TYPE_SPEED); }
    }

    /// <summary>
    /// What the worn suits add to the angel markup on this map.
    /// </summary>
    public float TotalAngelBonus
    {
        get { return TotalBonus(SuitConst.BONUS_TYPE_ANGEL); }
    }

    /// <summary>
    /// Puts the worn suits' bonuses into a BonusManager that holds none of them yet (a new one, or
    /// one just reset); the angel bonus must exist already.
    /// </summary>
    public void ApplyBonus()
    {
        appliedAngelBonus = 0f;
        UpdateBonus();
    }

    private void UpdateBonus()
    {
        BonusManager bonusManager = Singleton<InstanceManager>.Instance.BonusManager;
        bonusManager.ApplySuitRevenueBonus(TotalRevenueBonus);
        bonusManager.ApplySuitSpeedBonus(TotalSppedBonus);
        float angelBonus = TotalAngelBonus;
        bonusManager.ApplySuitAngelBonus(appliedAngelBonus, angelBonus);
        appliedAngelBonus = angelBonus;
    }

    private float TotalBonus(int bonusType)
    {
        float total = 0f;
        foreach (SuitModel suit in equipedSuits.Values)
        {
            if (suit.configModel.bonus_type == bonusType && suit.IsActivedInCurScene())
            {
                total += suit.configModel.bonus_value;
            }
        }
        return total;
    }

    private void SaveSuits()
    {
        PlayerPrefs.SetString(SAVE_KEY, JsonMapper.ToJson(suitModels.ConvertAll(suit => suit.saveModel)));
    }
}
