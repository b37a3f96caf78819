/// <summary>
/// One reward, a type code with an amount, plus id and weight when it comes from the reward table.
/// The copy constructor copies those four fields but not param.
/// </summary>
public class TaskRewardNumModel {
	public int id;
	public int type;
	public double number;
	public int weight;

    public object param;

	public TaskRewardNumModel () {
	}

    public TaskRewardNumModel(int _type) {
        type = _type;
    }

    public TaskRewardNumModel(TaskRewardNumModel _reward) {
        id = _reward.id;
        type = _reward.type;
        number = _reward.number;
        weight = _reward.weight;
    }

    public TaskRewardNumModel(int _type, int _num) {
        type = _type;
        number = _num;
    }

}
