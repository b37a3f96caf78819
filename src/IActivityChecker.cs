/// <summary>
/// Activity visibility contract: ShouldShow receives whether the activity is showing now and
/// returns whether it should show.
/// </summary>
public interface IActivityChecker
{
	bool ShouldShow(bool isShowing);

	bool Unlocked { get; }

	ActivityType ActivityType { get; }
}
