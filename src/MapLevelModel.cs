/// <summary>
/// One level of a map's goals: the level is reached once the map's lifetime cash reaches target.
/// </summary>
public class MapLevelModel {
	public int map_id;
	public int level;
	public BigNumber target;
}
