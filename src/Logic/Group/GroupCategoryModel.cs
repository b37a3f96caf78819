namespace Logic.Group
{
	/// <summary>
	/// One user group of the table CSV/group_category: what the group turns on, and the cash express
	/// numbers its numerical category uses.
	/// </summary>
	public class GroupCategoryModel
	{
		public string group;

		public bool numerical_category;

		public bool new_income_boost;

		public int cash_express_diamond;

		public int cash_express_frequency;

		public int cash_express_time_hours;
	}
}
