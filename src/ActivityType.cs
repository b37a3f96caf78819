/// <summary>
/// The activities of the main view's column. BaseActivityFactory's item prefab array is indexed by
/// these values, so its order follows this enum. Event has no entry of its own; it only tags the
/// event coin messages.
/// </summary>
public enum ActivityType
{
    Slot,
    Task,
    FreeBonus,
    SpeedUp,
    CashExpress,
    DailyOffer,
    Quest,
    Leaderboard,
    XmasOffer,
    Return,
    Skip,
    Event
}
