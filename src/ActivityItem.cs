/// <summary>
/// One activity shown in the main view's column: its type and the entry made for it.
/// </summary>
public class ActivityItem
{
    public ActivityType activityType;

    public BaseActivityItemView itemView;
}
