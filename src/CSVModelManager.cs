/*
 * Builds every table once in the constructor, so each new instance reads all the CSV files again,
 * and the lists it hands out are its own lists, returned as they are. LoadModels makes one model
 * per record by reflection. It matches each header to a public member by exact, case-sensitive
 * name and turns the cell text into that member's type through ParseValue. The lookup helpers
 * filter those lists with linear scans and return new lists in table order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Loads the game's CSV tables from Resources into typed models, one list a table. Each column is
/// written to the model's public field or property of the same name; a column with no such member
/// is skipped, and a member with no column keeps its default.
/// </summary>
public class CSVModelManager
{
	public List<ProductDataConfig> ProductDataConfigs { get; private set; }

	public List<ProductViewConfig> ProductViewConfigs { get; private set; }

	public List<ProductAchieveBonus> ProductAchieveBonuses { get; private set; }

	public List<MapLevelModel> MapLevelModels { get; private set; }

	public List<GildModel> GildModels { get; private set; }

	public List<ManagerViewModel> ManagerViewModels { get; private set; }

	public List<UpgradeModel> UpgradeModels { get; private set; }

	public List<GiftBoxConfig> GiftBoxConfigs { get; private set; }

	public List<Suit_configcsvModel> SuitConfigs { get; private set; }

	public List<ClothModel> ClothModels { get; private set; }

	public List<Logic.Group.GroupCategoryModel> GroupCategoryModels { get; private set; }

	public List<Logic.Group.GroupBottomPropConfig> GroupBottomPropConfigs { get; private set; }

	public List<PropModel> PropModels { get; private set; }

	public List<PayShortcutModel> PayShortcutModels { get; private set; }

	public List<SlotsModel> FreeSlotsList { get; private set; }

	public List<SlotsModel> GoldSlotsList { get; private set; }

	public List<DayLoginRewards> LoginRewardModelList { get; private set; }

	public List<FreeBonusModel> FreeBonusModels { get; private set; }

	public List<GuideModel> GuideModels { get; private set; }

	public List<TaskRewardTypeModel> TaskTypeList { get; private set; }

	public List<TaskRewardNumModel> TaskNumList { get; private set; }

	public List<TaskModel> TaskModelList { get; private set; }

	public List<MainTaskModel> MainTaskModelList { get; private set; }

	public List<DecorationModel> DecorationModelList { get; private set; }

	public List<DecorationModel> PersistenceDecorationModelList { get; private set; }

	public CSVModelManager()
	{
		ProductDataConfigs = LoadModels<ProductDataConfig>("CSV/product_config");
		ProductViewConfigs = LoadModels<ProductViewConfig>("CSV/product_view_config");
		ProductAchieveBonuses = LoadModels<ProductAchieveBonus>("CSV/product_achieve_bonus");
		MapLevelModels = LoadModels<MapLevelModel>("CSV/map_level");
		GildModels = LoadModels<GildModel>("CSV/gild_config");
		ManagerViewModels = LoadModels<ManagerViewModel>("CSV/manager_config");
		UpgradeModels = LoadModels<UpgradeModel>("CSV/upgrade_config");
		GiftBoxConfigs = LoadModels<GiftBoxConfig>("CSV/gift_box_config");
		SuitConfigs = LoadModels<Suit_configcsvModel>("CSV/suit_config");
		ClothModels = LoadModels<ClothModel>("CSV/cloth_config");
		GroupCategoryModels = LoadModels<Logic.Group.GroupCategoryModel>("CSV/group_category");
		GroupBottomPropConfigs = LoadModels<Logic.Group.GroupBottomPropConfig>("CSV/group_bottom_props");
		PropModels = LoadModels<PropModel>("CSV/prop_config");
		PayShortcutModels = LoadModels<PayShortcutModel>("CSV/pay_shortcut_config");
		FreeSlotsList = LoadModels<SlotsModel>("CSV/free_slots_config");
		GoldSlotsList = LoadModels<SlotsModel>("CSV/gold_slots_config");
		LoginRewardModelList = LoadModels<DayLoginRewards>("CSV/login_reward");
		FreeBonusModels = LoadModels<FreeBonusModel>("CSV/free_bonus");
		GuideModels = LoadModels<GuideModel>("CSV/guide_step");
		TaskTypeList = LoadModels<TaskRewardTypeModel>("CSV/task_reward_type");
		TaskNumList = LoadModels<TaskRewardNumModel>("CSV/task_reward_num");
		TaskModelList = LoadModels<TaskModel>("CSV/task_config");
		MainTaskModelList = LoadModels<MainTaskModel>("CSV/main_task_config");
		DecorationModelList = LoadModels<DecorationModel>("CSV/decoration_config");
		PersistenceDecorationModelList = LoadModels<DecorationModel>("CSV/persistence_decoration_config");
	}

	/// <summary>
	/// The milestones of one product ("99": the all-products ones) in table order, which is rising
	/// need_number.
	/// </summary>
	public List<ProductAchieveBonus> GetProductAchieveBonusesById(string id)
	{
		// FindAll keeps table order and returns a new list on each call, so callers may change it;
		// an unknown id gives an empty list.
		return ProductAchieveBonuses.FindAll(bonus => bonus.id == id);
	}

	/// <summary>
	/// With next, the first milestone still ahead of number, or the last one when all are reached.
	/// Without it, the last milestone reached, or one of need_number 0 when none is.
	/// </summary>
	public ProductAchieveBonus GetAchieveBonus(string id, int number, bool next)
	{
		List<ProductAchieveBonus> bonuses = GetProductAchieveBonusesById(id);
		if (next)
		{
			// With milestones at 10, 25 and 50, number 25 gives 50 and number 60 gives 50 again.
			// With no rows for the id, the fallback index is -1 and the call throws.
			return bonuses.Find(bonus => bonus.need_number > number) ?? bonuses[bonuses.Count - 1];
		}
		// Same rows: number 25 gives 25, and number 5 gives a fresh default model rather than a
		// table row.
		return bonuses.FindLast(bonus => bonus.need_number <= number) ?? new ProductAchieveBonus();
	}

	public List<MapLevelModel> GetMapLevelListByMapId(int mapId)
	{
		// Same pattern, keyed by map id; an unknown id gives an empty list.
		return MapLevelModels.FindAll(model => model.map_id == mapId);
	}

	private List<T> LoadModels<T>(string path) where T : new()
	{
		CSVTable table = new CSVLoader().LoadCSV(path);
		List<T> models = new List<T>();
		// Records are taken in file order, so list order is row order, which the milestone lookups
		// above depend on.
		foreach (CSVRecord record in table.Records)
		{
			T model = new T();
			foreach (string header in table.Headers)
			{
				// Looked up once per cell rather than once per table, so every record repeats the
				// reflection lookups.
				FieldInfo field = typeof(T).GetField(header);
				PropertyInfo property = typeof(T).GetProperty(header);
				if (field != null)
				{
					// A cell that does not parse as the member's type throws out of the
					// constructor, and the tables after it are not loaded.
					field.SetValue(model, ParseValue(record.GetField(header), field.FieldType));
				}
				else if (property != null)
				{
					property.SetValue(model, ParseValue(record.GetField(header), property.PropertyType));
				}
			}
			models.Add(model);
		}
		return models;
	}

	private static object ParseValue(string value, Type type)
	{
		// BigNumber cells are plain doubles, e.g. 1500 or 1.5E6, built into a BigNumber through
		// SetNumber.
		if (type == typeof(BigNumber))
		{
			return new BigNumber().SetNumber(double.Parse(value, CultureInfo.InvariantCulture));
		}
		if (type.IsEnum)
		{
			// Enum cells hold the member name, case-sensitive; a numeric string also parses, as
			// the underlying value.
			return Enum.Parse(type, value);
		}
		if (type == typeof(UnityEngine.Vector3))
		{
			// Written "x;y;z", since the columns are split on commas.
			string[] xyz = value.Split(GameConst.SPLIT_CHAR_3);
			return new UnityEngine.Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
		}
		if (type == typeof(UnityEngine.Color))
		{
			// Written "#RRGGBB" or "#RRGGBBAA".
			UnityEngine.Color color;
			// The success result is ignored, so a malformed cell raises no error here.
			UnityEngine.ColorUtility.TryParseHtmlString(value, out color);
			return color;
		}
		// Everything else, such as int, float, bool and string, goes through Convert.ChangeType
		// with the invariant culture, so decimals are written with a dot, as in "0.5".
		return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}
}
