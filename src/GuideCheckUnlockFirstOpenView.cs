/// <summary>
/// The check of a guide shown the first time an unlocked activity's view opens: its
/// trigger_condition is the activity id (the one CommonDataManager.setActivityGuideStatus takes).
/// </summary>
public class GuideCheckUnlockFirstOpenView
{
	/// <summary>
	/// The activity id, or -1 when the condition is not a number.
	/// </summary>
	public static int TryGetParseTriggerCondition(string triggerCondition)
	{
		int unlockId;
		return int.TryParse(triggerCondition, out unlockId) ? unlockId : -1;
	}
}
