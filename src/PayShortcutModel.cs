/// <summary>
/// One row of CSV/pay_shortcut_config: the gems a shortcut (PayShortcutType, by id) costs.
/// </summary>
public class PayShortcutModel
{
	public int id;
	public int diamond_count;
}
