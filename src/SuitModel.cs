/*
 * Data holders for suits and suit series, splitting each suit into CSV config, saved state and
 * view state. SuitModel answers equipped and scene-activity questions from those parts,
 * SuitSeriesModel totals a series' item prices, and SuitSaveModel packs its two ids into one
 * identifier.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuitModel
{
    #region config data

    public Suit_configcsvModel configModel;

    #endregion

    #region save data

    public SuitSaveModel saveModel;

    #endregion

    #region view data

    public SuitViewConfig viewConfig;

    #endregion

    public int IdentifyID()
    {
        // Requires saveModel to be set.
        return saveModel.IdentifyID();
    }

    public bool IsEquiped()
    {
        // A suit with no view config counts as not equipped.
        return viewConfig != null && viewConfig.equiped;
    }

    public bool IsActivedInCurScene()
    {
        // True when the bonus applies everywhere (EFFECT_AREA_ALL) or to the map currently loaded.
        return this.configModel.bonus_area == SuitConst.EFFECT_AREA_ALL || this.configModel.bonus_area == LevelManager.Instance.CurrentMapID;
    }

}

public class SuitSeriesModel
{
    public bool activeSeriesBonus = false;

    public int activeSeriesNumber = -1;

    public Suit_series_configModel seriesConfigModel;
    public List<Suit_configcsvModel> seriesItemsConfigModels;

    public int TotalPrice {
        get {
        int total_price = 0;
            // A null item list totals 0 rather than throwing.
            if (this.seriesItemsConfigModels != null) { 
                foreach (Suit_configcsvModel item in this.seriesItemsConfigModels)
                {
                    total_price += item.purchase_price;
                }
            }
            return total_price;
        }

    }


    public int PurchaseType {
        get {
            // Takes the first item's type, so the list must be non-empty; other items' types are
            // not checked.
            return this.seriesItemsConfigModels[0].purchase_type;
        }
    }
}

public class SuitViewConfig
{
    public bool showInGrid = false;
    public bool equiped = false;

    public int order = -1;
}

public class SuitSeriesViewModel
{
    public string name;
    public string sprite_category;
    public string label_category;
    public string label_description_simple;

    public string sprite_body;
    public string sprite_hat;
    public string sprite_feet;
    
    public int rarity;

    public Vector3 skeletenOffset;
}

public class SuitViewModel
{
    //category	name	tips	sprite_category	label_category	sprite_icon	sprite_persentation	label_name	label_description_detail	label_description_simple	rarity	owned	maxNumber
    public string sprite_category;
    public string label_category;
    public string sprite_icon;
    public string sprite_persentation;
    public string label_name;
    public string label_description_detail;
    public string label_description_simple;

    public int rarity;
    public int maxNumber;

    public Vector3 eyeOffset;


}

public class SuitSaveModel
{
    // SUIT SAVE
    //eventId|uniqueID|numbner|status

    /// <summary>
    /// 是否解禁
    /// </summary>
    public bool owned = false;
    public int eventId;
    public int uniqueID;
    /// <summary>
    /// 持有数量,不持有或为1时，保存数为0，持有数要大于1时，数量 - 1，减去商店赠送的1个
    /// </summary>
    public int number;
    /// <summary>
    /// 状态 状态：0无新，1有new；2=add
    /// </summary>
    public int statu;


    public int IdentifyID()
    {
        // uniqueID 12 and eventId 3 give 120003; ids stay distinct only while eventId is between 0
        // and 9999.
        return uniqueID * 10000 + eventId;
    }
}
