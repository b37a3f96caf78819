/// <summary>
/// One suit of CSV/suit_config, keyed by id (SuitSaveModel.uniqueID). type is a SuitConst.SUIT_TYPE_*,
/// bonus_type a SuitConst.BONUS_TYPE_* whose added rate is bonus_value, on the map bonus_area
/// (SuitConst.EFFECT_AREA_ALL: every map). The label_* columns are localization keys.
/// </summary>
public class Suit_configcsvModel
{
	public int id;

	public int type;

	public int rarity;

	public int maxNumber;

	public int bonus_type;

	public float bonus_value;

	public int bonus_area;

	public int purchase_type;

	public int purchase_price;

	public string sprite_category;

	public string label_category;

	public string sprite_icon;

	public string sprite_persentation;

	public string label_name;

	public string label_description_detail;

	public string label_description_simple;

	public float eye_offset_x;

	public float eye_offset_y;
}
