using System.Collections.Generic;
using Jalsarix;

namespace Logic.Group
{
	/// <summary>
	/// The user group of this install, drawn once from CSV/group_category and kept in
	/// CommonDataManager.LocalUserGroup. A group's settings apply only to installs that started on
	/// this version (CanApplyNumericalCategoryForNewUser), so a player's saved data never changes
	/// format under them.
	/// </summary>
	public class GroupCategroyHelper : Singleton<GroupCategroyHelper>
	{
		private GroupCategoryModel Group
		{
			get
			{
				CommonDataManager commonData = Singleton<CommonDataManager>.Instance;
				List<GroupCategoryModel> groups = Singleton<InstanceManager>.Instance.CSVModelManager.GroupCategoryModels;
				if (string.IsNullOrEmpty(commonData.LocalUserGroup))
				{
					commonData.LocalUserGroup = groups[UnityEngine.Random.Range(0, groups.Count)].group;
				}
				return groups.Find(model => model.group == commonData.LocalUserGroup);
			}
		}

		private bool IsNewUser
		{
			get { return Singleton<CommonDataManager>.Instance.CanApplyNumericalCategoryForNewUser; }
		}

		/// <summary>
		/// Whether the group's own numbers replace the remote ones (cash express, bottom props, shop).
		/// </summary>
		public bool IsNumericalCategoryActive()
		{
			return IsNewUser && Group.numerical_category;
		}

		/// <summary>
		/// Whether income boosts add up (AddRevenueGlobalBonus) instead of multiplying.
		/// </summary>
		public bool IsNewVersionIncomeBoost()
		{
			return IsNewUser && Group.new_income_boost;
		}

		/// <summary>
		/// Under the numerical category, gives each prop listed in CSV/group_bottom_props its price,
		/// duration and ad wait from there.
		/// </summary>
		public void ApplyHomeBottomPropsForGroup(BottomPropModel[] props)
		{
			if (!IsNumericalCategoryActive())
			{
				return;
			}
			List<GroupBottomPropConfig> configs = Singleton<InstanceManager>.Instance.CSVModelManager.GroupBottomPropConfigs;
			foreach (BottomPropModel prop in props)
			{
				GroupBottomPropConfig config = configs.Find(model => model.id == prop.id);
				if (config != null)
				{
					prop.price = config.price;
					prop.time_hour = config.time_hour;
					prop.ad_time = config.ad_time;
				}
			}
		}

		public void ApplyCashExpressForGroup(CashExpressModel model)
		{
			GroupCategoryModel group = Group;
			model.diamond = group.cash_express_diamond;
			model.frequency = group.cash_express_frequency;
			model.time_hours = group.cash_express_time_hours;
		}
	}
}
