/// <summary>
/// One milestone: once need_number units of product id are owned (id "99": of every product), the
/// products named by effectBussinessId ("99": all of them) run speed times faster and earn profit
/// times more. A factor of 1 means no change.
/// </summary>
public class ProductAchieveBonus {
	public string id;
	public double need_number;
	public int speed;
	public double profit;
	public string effectBussinessId;
}
