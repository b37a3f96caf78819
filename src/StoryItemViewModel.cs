/// <summary>
/// One map of the story list as EventManager.GetAllStorysViewModel builds it: the main map first,
/// then the persistence maps. A locked map canUnlock once the map before it is unlocked, for
/// unlockMapCost (unlockMapCostOption's number and unit).
/// </summary>
public class StoryItemViewModel
{
	public DecorationModel decorationModel;

	public int mapId;

	public string mapName;

	public bool isMainMap;

	public bool isPersistence;

	public bool isCurrentMap;

	public bool unlocked;

	public bool canUnlock;

	public UnlockMapOption unlockMapCostOption;

	public BigNumber unlockMapCost;
}
