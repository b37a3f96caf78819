using Jalsarix.Event;

/// <summary>
/// The event leaderboard entry: shown while the event runs.
/// </summary>
public class LeaderboardChecker : IActivityChecker
{
    public bool ShouldShow(bool isShowing)
    {
        return Jalsarix.MonoSingleton<EventManager>.Instance.BeginEventActiv;
    }

    public bool Unlocked
    {
        get { return Jalsarix.Singleton<Jalsarix.CommonDataManager>.Instance.EventUnlocked; }
    }

    public ActivityType ActivityType
    {
        get { return ActivityType.Leaderboard; }
    }
}
