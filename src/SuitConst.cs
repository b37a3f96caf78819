/// <summary>
/// Holds constants shared by the suit and equipment code: bonus, suit type, slot, filter, sort,
/// view and currency codes, plus localization keys and sprite names. The two name lookups fill
/// static string arrays from LocalizationManager on first use and index them by slot position or
/// filter key, while GetFilterKeyByPos maps the six slot positions onto filter keys.
/// </summary>
public static class SuitConst
{
    //稀有度：1 白色，2 蓝色，3紫色，4橙色

    /// <summary>
    /// suit bonus type
    /// </summary>
    public const int BONUS_TYPE_REVENUE = 0;
    public const int BONUS_TYPE_SPEED = 1;
    public const int BONUS_TYPE_ANGEL = 2;

    /// <summary>
    /// 文件SuitType
    /// </summary>
    public const int SUIT_TYPE_HAT = 0;
    public const int SUIT_TYPE_JAKETS = 1;
    public const int SUIT_TYPE_PANTS = 2;
    public const int SUIT_TYPE_TROPHY = 3;

    /// <summary>
    /// Cache filled by GetEquipSlotPosName; stays null until its first call.
    /// </summary>
    public static string[] EQUIP_SLOT_POS_NAME;
    /// <summary>
    /// Indexed by KEY_EQUIP_LOCATION_*, so the three trophy positions 3 to 5 share one label and
    /// one key.
    /// </summary>
    public static string[] EQUIP_SLOT_POS_NAME_EN = new string[]{"Hats", "Jakets", "Pants", "Trophy", "Trophy", "Trophy"};
    public static string[] EQUIP_SLOT_POS_NAME_KEY = new string[] { "equip:1036", "equip:1037", "equip:1038", "equip:1039", "equip:1039", "equip:1039" };
    public static string GetEquipSlotPosName(int posIndex)
    {
        // The cache is built once from EQUIP_SLOT_POS_NAME_KEY, so a later localization change is
        // not picked up; posIndex outside 0 to 5 throws.
        if(EQUIP_SLOT_POS_NAME == null)
        {
            EQUIP_SLOT_POS_NAME = new string[EQUIP_SLOT_POS_NAME_KEY.Length];
            for(int i = 0; i < EQUIP_SLOT_POS_NAME_KEY.Length; i++)
            {
                EQUIP_SLOT_POS_NAME[i] = Logic.Localization.LocalizationManager.Instance.GetLocalizationValue(EQUIP_SLOT_POS_NAME_KEY[i]);
            }
        }

        return EQUIP_SLOT_POS_NAME[posIndex];
    }

    /// <summary>
    /// 装备栏，置装位置索引，与装备形象不是一一对应
    /// </summary>
    public const int KEY_EQUIP_LOCATION_HAT = 0;
    public const int KEY_EQUIP_LOCATION_JAKETS = 1;
    public const int KEY_EQUIP_LOCATION_PANTS = 2;
    public const int KEY_EQUIP_LOCATION_TROPHY_1 = 3;
    public const int KEY_EQUIP_LOCATION_TROPHY_2 = 4;
    public const int KEY_EQUIP_LOCATION_TROPHY_3 = 5;

    /// <summary>
    /// 装备过滤器，first key
    /// </summary>
    /// <returns>The filter key by pos.</returns>
    /// <param name="pos">Position.</param>
    public static int GetFilterKeyByPos(int pos)
    {
        // Positions outside 0 to 5 fall back to FILTER_KEY_ALL; position 4, the second trophy
        // slot, maps to FILTER_KEY_TROPHYS, which is 4.
        int key = SuitConst.FILTER_KEY_ALL;
        switch (pos)
        {
            case KEY_EQUIP_LOCATION_HAT: key = SuitConst.FILTER_KEY_HATS; break;
            case KEY_EQUIP_LOCATION_JAKETS: key = SuitConst.FILTER_KEY_JAKETS; break;
            case KEY_EQUIP_LOCATION_PANTS: key = SuitConst.FILTER_KEY_PANTS; break;
            case KEY_EQUIP_LOCATION_TROPHY_1: key = SuitConst.FILTER_KEY_TROPHYS; break;
            case KEY_EQUIP_LOCATION_TROPHY_2: key = SuitConst.FILTER_KEY_TROPHYS; break;
            case KEY_EQUIP_LOCATION_TROPHY_3: key = SuitConst.FILTER_KEY_TROPHYS; break;
        }
        return key;
    }

    /// <summary>
    /// Filter keys sit one above the matching SUIT_TYPE values because 0 is taken by
    /// FILTER_KEY_ALL.
    /// </summary>
    public const int FILTER_KEY_ALL = 0;
    public const int FILTER_KEY_HATS = 1;
    public const int FILTER_KEY_JAKETS = 2;
    public const int FILTER_KEY_PANTS = 3;
    public const int FILTER_KEY_TROPHYS = 4;
    public const int FILTER_KEY_SCENE = 5;

    /// <summary>
    /// The inventory's viewing filters by FILTER_KEY_* value; Chalice is the trophies.
    /// </summary>
    public enum SuitViewingType
    {
        Chalice = FILTER_KEY_TROPHYS
    }

    //suit item type, this mean item status
    public const int SUIT_ITEM_STATUS_IDLE = 0;
    public const int SUIT_ITEM_STATUS_HASNEW = 1;
    public const int SUIT_ITEM_STATUS_ADD = 2;

    public static string[] FILTER_KEY_VIEWING_EQUIP;
    /// <summary>
    /// Indexed by FILTER_KEY_* value; entries 1 to 4 reuse the keys used for slot names 0 to 3.
    /// </summary>
    public static string[] FILTER_KEY_VIEWING_EQUIP_KEY = new string[] {"equip:1035", "equip:1036", "equip:1037", "equip:1038", "equip:1039", "equip:1040"};

    public static string GetFilterKeyViewingEquip(int index)
    {
        // Same one-time lazy cache as the slot names; index must be 0 to 5.
        if(FILTER_KEY_VIEWING_EQUIP == null)
        {
            FILTER_KEY_VIEWING_EQUIP = new string[FILTER_KEY_VIEWING_EQUIP_KEY.Length];
            for(int i = 0; i < FILTER_KEY_VIEWING_EQUIP_KEY.Length; i++)
            {
                FILTER_KEY_VIEWING_EQUIP[i] = Logic.Localization.LocalizationManager.Instance.GetLocalizationValue(FILTER_KEY_VIEWING_EQUIP_KEY[i]);
            }
        }

        return FILTER_KEY_VIEWING_EQUIP[index];
    }


    /// <summary>
    /// 装备过滤器，second key
    /// </summary>
    public const int SORT_KEY_RARITY = 0;
    public const int SORT_KEY_LEVEL = 1;


    /// <summary>
    /// bonus level定义
    /// </summary>
    public const int EFFECT_AREA_ALL = 999;
    public const string EFFECT_AREA_ALL_LABEL = "equip:1034";
  


    //text
    public const string MAIN_SHORT_NAME = "equip:1054";
    /// <summary>
    /// Labels indexed by SORT_KEY_RARITY and SORT_KEY_LEVEL.
    /// </summary>
    public static string[] SORT_KEY_EQUIP = new string[] { "Rarity", "Level"};

    //default EMPTY
    public const string EMPTY_BODY = "Nude_Body_0";
    public const string EMPTY_HEAD = "Nude_Head_0";
    public const string EMPTY_LEG = "Nude_Leg_0";

    //scene bg tag defined
    public const string SCENE_TAG_ALL_SCENE_SPRITENAME = "Career_AllScenes_BG";
    public const string SCENE_TAG_MODERN_SCENE_SPRITENAME = "Career_Modern_BG";
    public const string SCENE_TAG_YUMMY_SCENE_SPRITENAME = "Career_Yummy_BG";


    /// <summary>
    /// 列表显示类型
    /// </summary>
    public const int VIEW_TYPE_SUIT = 0;
    public const int VIEW_TYPE_TROPHY = 1;
    public const int VIEW_TYPE_SERIES = 2;


    /// <summary>
    /// 货币类型
    /// </summary>
    public const int PURCHASE_TYPE_GILD = 1;
    public const int PURCHASE_TYPE_GOLD = 2;

    //detail desc key
    public const string ITEM_SIMPLE_DESC = "equip:1041";
    public const string SERIES_SIMPLE_DESC = "equip:1042";

    public const string PROFIRS_BOOSTS_DESC_KEY = "equip:1043";
    public const string SPEED_BOOSTS_DESC_Key = "equip:1044";
    public const string ANGEL_BOOSTS_DESC_KEY = "equip:1045";

}
