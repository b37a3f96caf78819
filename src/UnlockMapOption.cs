/// <summary>
/// The price to unlock a story map: unlock_cost_num × 1000^unlock_cost_unit of currency_type
/// (0 main money, 1 gild, which uses the number alone). Comes from the remote switchers_config's
/// unlock_map_cost list, else from the map's decoration config.
/// </summary>
public class UnlockMapOption
{
	public int map_id;

	public double unlock_cost_num;

	public int unlock_cost_unit;

	public int currency_type;
}
