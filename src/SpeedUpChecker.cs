/// <summary>
/// The speed-up entry: from its position on, while the remote switch shows speed-up.
/// </summary>
public class SpeedUpChecker : IActivityChecker
{
    public bool ShouldShow(bool isShowing)
    {
        return Singleton<SwitchersManager>.Instance.ShouldShowSpeedUP;
    }

    public bool Unlocked
    {
        get { return FeaturePosition.Reached(GameConst.SHOW_SPEEDUP_POSITION); }
    }

    public ActivityType ActivityType
    {
        get { return ActivityType.SpeedUp; }
    }
}
