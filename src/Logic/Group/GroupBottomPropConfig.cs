namespace Logic.Group
{
	/// <summary>
	/// The numbers of one bottom prop under the numerical category (table CSV/group_bottom_props).
	/// </summary>
	public class GroupBottomPropConfig
	{
		public int id;

		public int price;

		public int time_hour;

		public int ad_time;
	}
}
