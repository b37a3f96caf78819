/// <summary>
/// Level ids, with None = 0 as the default followed by three named levels.
/// </summary>
public enum LevelId
{
	None,
	level_1,
	level_event,
	level_persistence
}
