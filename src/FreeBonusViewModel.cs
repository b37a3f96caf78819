/// <summary>
/// A free bonus offer as the free bonus windows show it. name is "cash" (the earnings of
/// time_minute minutes) or "diamond" (number diamonds); direct pays on a tap of the flying item
/// instead of opening the offer window.
/// </summary>
public class FreeBonusViewModel
{
	public string name;

	public double time_minute;

	public int number;

	public bool direct;
}
