/*
 * Holds one row of event decoration data: display names with their localization keys, sprite names
 * for suits, three badge tiers, avatars, cards and map items, UI text colors, an entry cost and a
 * guide id. EventResourceHelper combines two lists of these rows from CSVModelManager and finds
 * rows by badge_name, suit_name or event_name, scanning in list order.
 */
using UnityEngine;

public class DecorationModel
{
    public DecorationModel()
    {

    }

    /// <summary>
    /// Returned as the event id by EventResourceHelper.BadgeInfo and as the map id by
    /// LegacyClothInfo.
    /// </summary>
    public int id
    {
        get;
        set;
    }

    /// <summary>
    /// Key for GetAvatorBackgroundByEvent and GetDecorationModel, which compare it exactly.
    /// </summary>
    public string event_name
    {
        get;
        set;
    }

    public string localization_key_event_name
    {
        get;
        set;
    }

    public string short_name
    {
        get;
        set;
    }

    public string localization_key_short_name
    {
        get;
        set;
    }

    public string display_name
    {
        get;
        set;
    }

    public string localization_key_display_name
    {
        get;
        set;
    }

    /// <summary>
    /// Compared exactly with reward names in the suit and avatar lookups; the first row that
    /// matches wins.
    /// </summary>
    public string suit_name
    {
        get;
        set;
    }

    public string suit_sprite_name
    {
        get;
        set;
    }

    public string suit_holder_name
    {
        get;
        set;
    }

    /// <summary>
    /// Matched against a badge reward name with its last character, the stage digit, removed.
    /// </summary>
    public string badge_name
    {
        get;
        set;
    }

    /// <summary>
    /// GetBageName uses the gold sprite for stages 1 to 3, silver for 4 to 6 and copper for 7 to 9.
    /// </summary>
    public string badge_gold_sprite
    {
        get;
        set;
    }

    public string badge_silver_sprite
    {
        get;
        set;
    }

    public string badge_copper_sprite
    {
        get;
        set;
    }

    public string badge_holder_name
    {
        get;
        set;
    }

    public string event_icon
    {
        get;
        set;
    }

    public string event_card
    {
        get;
        set;
    }

    public string avator_icon
    {
        get;
        set;
    }

    public string avator_bg
    {
        get;
        set;
    }

    public string suit_dressed_name
    {
        get;
        set;
    }

    public string card_sprite
    {
        get;
        set;
    }

    public string map_item_sprite
    {
        get;
        set;
    }

    public string money_sprite
    {
        get;
        set;
    }

    /// <summary>
    /// UnityEngine Color values, applied to the named UI texts for this event.
    /// </summary>
    public Color main_text_color
    {
        get;
        set;
    }

    public Color main_count_down_color
    {
        get;
        set;
    }

    public Color bottom_menu_textcolor
    {
        get;
        set;
    }

    public Color upgrade_tab_textcolor
    {
        get;
        set;
    }

    public Color shop_origin_prize_textcolor
    {
        get;
        set;
    }

    public Color shop_off_prize_textcolor
    {
        get;
        set;
    }

    public Color shop_time_textcolor
    {
        get;
        set;
    }

    public Color offline_time_textcolor
    {
        get;
        set;
    }

    public Color leaderboard_self_color
    {
        get;
        set;
    }

    public Color leaderboard_other_color
    {
        get;
        set;
    }

    public int icon_effect_type
    {
        get;
        set;
    }

    public BigNumber enter_map_cost
    {
        get;
        set;
    }

    public int enter_cost_num
    {
        get;
        set;
    }
    public int enter_cost_type
    {
        get;
        set;
    }

    public Color main_task_text_color
    {
        get;
        set;
    }

    public Color daily_task_text_color 
    {
        get;
        set;
    }

    public Color suit_equip_color
    {
        get;
        set;
    }

    public int unlock_guide_id
    {
        get;
        set;
    }
}
