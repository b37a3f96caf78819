/// <summary>
/// One row of CSV/prop_config, the gem shop's boosts: type 1 an income boost of rate times, type 4 the
/// golden angel with angelBonus in percent; price in gems, time in hours.
/// </summary>
public class PropModel
{
	public int id;
	public int type;
	public string describe;
	public int rate;
	public int price;
	public int angelBonus;
	public double dollar;
	public int time;
}
