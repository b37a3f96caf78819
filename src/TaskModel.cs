/// <summary>
/// A single daily-task config row; rewards is a '-'-separated string of amounts, one position per
/// reward type.
/// </summary>
public class TaskModel {
	public int id;
	public int type;
    public int taskIndex;
	public string needProductId;
	public double needNumber;
	public int weight;
	public string des;
	public string rewards;
    public string des_localization_key;  //描述信息多语言
}
