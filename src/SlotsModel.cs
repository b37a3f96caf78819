/// <summary>
/// One sector of a prize wheel (CSV/free_slots_config, CSV/gold_slots_config or the remote
/// turntables): id 1-6 clockwise, the prize type (1 diamonds, 2 cash express charges, 3 bottom prop of
/// id num, 4 gild) with its num, and the weight of its draw.
/// </summary>
public class SlotsModel
{
	public int id;
	public int type;
	public int num;
	public int weight;
}
