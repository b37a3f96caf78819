/// <summary>
/// A per-task daily save entry that TaskManager serializes to JSON and restores each task from.
/// </summary>
public class TaskSaveModel
{
	public int id;
	public bool isAchieve;
    public double curNumber;
    public TaskRewardNumModel[] rewardModel;
    public string needProductId;
}
