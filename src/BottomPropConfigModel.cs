/// <summary>
/// The remote "bottom_props_ad" config: seconds between ads for the skip and product-off props
/// (pure_*: in ads-only mode) and how many of each can be claimed a day. A field the config leaves out
/// keeps the default here.
/// </summary>
public class BottomPropConfigModel
{
	public int skip = 180;
	public int pure_skip = 180;
	public int skip_limit = 10;
	public int cost = 180;
	public int pure_cost = 180;
	public int cost_limit = 10;
}
