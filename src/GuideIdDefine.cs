/// <summary>
/// Guide ids that views react to when NotificationDefine.NOTI_ACTION_GUIDE reports them.
/// </summary>
public static class GuideIdDefine
{
    /// <summary>
    /// The guide step after which the new story window may open.
    /// </summary>
    public const int TRIGGER_STORY_ID = 111001;
}
