/// <summary>
/// Reward types for TaskRewardNumModel.type, named for the views that build rewards themselves.
/// </summary>
public static class TaskRewardType
{
    public const int Star = TaskManager.TYPE_MAPSTAR;
}
