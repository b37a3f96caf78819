/// <summary>
/// Per-type weights for the two daily task slots (taskIndex 1 and 2).
/// </summary>
public class TaskRewardTypeModel {
	public int type;
	public int task1weight;
	public int task2weight;

	/*

	道具ID，类型
		1.金币
		2.现金红包
		3.任意时间红包
		4.插转币
		5.宝箱进度
	*/

	public TaskRewardTypeModel () {
	}
}
