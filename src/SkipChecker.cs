/// <summary>
/// The skip entry: from its position on, while the remote switch shows the 30-minute skip.
/// </summary>
public class SkipChecker : IActivityChecker
{
    public bool ShouldShow(bool isShowing)
    {
        return Singleton<SwitchersManager>.Instance.ShouldShowSkip30Min;
    }

    public bool Unlocked
    {
        get { return FeaturePosition.Reached(GameConst.SHOW_SKIP_POSITION); }
    }

    public ActivityType ActivityType
    {
        get { return ActivityType.Skip; }
    }
}
