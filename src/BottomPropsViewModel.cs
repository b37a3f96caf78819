/// <summary>
/// A bottom-bar prop as the bar shows it: the config values, how many the player holds, and for an
/// ad-driven prop the seconds left before the next ad.
/// </summary>
public class BottomPropsViewModel
{
	public int id;
	public string name;
	public int type;
	public int price;
	public int time;
	public int ad_time;
	public int number;
	public bool isWatchAd;
	public long AdLeftTime;
}
