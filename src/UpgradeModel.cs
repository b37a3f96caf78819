/// <summary>
/// One upgrade of CSV/upgrade_config. type is one of GameConst.UPGRADE_*: profit and
/// effectiveness multiply the revenue or speed of product_id by value ("99": every product;
/// "0" with profit: value is added to the angel markup); add_product gives value units of
/// product_id. The angel types are paid in angels, the others in cash.
/// </summary>
public class UpgradeModel
{
	public int id;

	public string product_id;

	public string type;

	public double value;

	public BigNumber price;
}
