/// <summary>
/// One bottom-bar prop of the remote "bottom_props_new_r1" config: type 1 skip, 2 product off; price
/// in gems (0: got by ad, ad_time seconds apart), lasting time_hour hours.
/// </summary>
public class BottomPropModel
{
	public int id;
	public string name;
	public int type;
	public int price;
	public int time_hour;
	public int ad_time;
}
