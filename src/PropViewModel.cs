/// <summary>
/// A shop prop as the shop shows it: a row of CSV/prop_config (PropModel) or an entry of the remote
/// "prop_buy" list. angelBonus is a fraction (1.5 for 150%); time is split into day and hour.
/// </summary>
public class PropViewModel
{
	public int id;
	public int type;
	public string describe;
	public int rate;
	public int price;
	public double angelBonus;
	public double dollar;
	public int day;
	public int hour;

	public void SplitTime(int time)
	{
		day = time / 24;
		hour = time % 24;
	}
}
