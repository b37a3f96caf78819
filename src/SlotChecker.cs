/// <summary>
/// The prize wheel entry: from its position on, while the remote switch shows the wheel.
/// </summary>
public class SlotChecker : IActivityChecker
{
    public bool ShouldShow(bool isShowing)
    {
        return Singleton<SwitchersManager>.Instance.ShouldShowTurntable;
    }

    public bool Unlocked
    {
        get { return FeaturePosition.Reached(GameConst.SHOW_SLOTS_GUIDEW_POSITION); }
    }

    public ActivityType ActivityType
    {
        get { return ActivityType.Slot; }
    }
}
