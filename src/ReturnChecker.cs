/// <summary>
/// The entry back to the main map: shown on every map level.
/// </summary>
public class ReturnChecker : IActivityChecker
{
    public bool ShouldShow(bool isShowing)
    {
        return LevelManager.Instance.IsMapLevel;
    }

    public bool Unlocked
    {
        get { return true; }
    }

    public ActivityType ActivityType
    {
        get { return ActivityType.Return; }
    }
}
