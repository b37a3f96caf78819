/// <summary>
/// The cash express offer of the remote "cash_express" config: a pack of frequency charges for
/// diamond gems, each charge paying time_hours hours of earnings. A field the config leaves out keeps
/// the default here.
/// </summary>
public class CashExpressModel
{
	public int diamond = 150;
	public int frequency = 10;
	public int time_hours = 2;
}
