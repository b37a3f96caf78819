/// <summary>
/// The unlocks (quest) entry: quests need no progress, only the remote switch of the unlock
/// activity.
/// </summary>
public class QuestChecker : IActivityChecker
{
    public bool ShouldShow(bool isShowing)
    {
        return Singleton<SwitchersManager>.Instance.UnlockActivityEnable;
    }

    public bool Unlocked
    {
        get { return true; }
    }

    public ActivityType ActivityType
    {
        get { return ActivityType.Quest; }
    }
}
