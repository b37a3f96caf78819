/// <summary>
/// The saved state of one product, kept per map by ProductManager as LitJson JSON.
/// </summary>
public class ProductSaveModel
{
	public string id;
	public bool locked;        // 未解锁：一个都没有买
	public bool isAuto;        // 有经理，自动生产
	public bool isRun;         // 手动点击后正在生产
	public double runTime;     // 当前一轮已经生产的秒数
	public int total_number;   // 拥有数量
	public bool showSec;       // 收益按每秒显示
	public bool isGold;        // 金色产品
	public int gildLevel;      // 购买收益等级
}
