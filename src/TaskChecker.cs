/// <summary>
/// The challenge (task) entry: shown for good from the career position on.
/// </summary>
public class TaskChecker : IActivityChecker
{
    public bool ShouldShow(bool isShowing)
    {
        return true;
    }

    public bool Unlocked
    {
        get { return FeaturePosition.Reached(GameConst.SHOW_CAREER_POSITION); }
    }

    public ActivityType ActivityType
    {
        get { return ActivityType.Task; }
    }
}
