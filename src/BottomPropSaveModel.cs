/// <summary>
/// How many of one bottom prop the player holds on the current map.
/// </summary>
public class BottomPropSaveModel
{
	public int id;
	public int number;
}
