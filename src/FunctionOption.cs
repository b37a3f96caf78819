/// <summary>
/// The feature switches of the remote "function_option" config. A field the config leaves out keeps
/// the default here: features on, the special modes off.
/// </summary>
public class FunctionOption
{
	public bool speed_up = true;
	public bool count_off = true;
	public bool turntable = true;
	public bool skip_30_min = true;
	public bool gold_turntable = true;
	public bool rate_us_reward = true;
	public bool unlock_activity_enable = true;
	public bool event_enable = true;
	public bool shop_extra_tip_enable = true;
	public bool interstite_ad_enable = true;
	public bool xmas_ui_enable;
	public bool use_old_special_offer_style;

	// Counting-off and skip props show only this many days after install, when the switch is on.
	public bool start_show_free_bottom_prop;
	public int start_show_free_bottom_prop_time;

	// Ads-only mode starts this many days after install for users who never paid, when the switch is on.
	public bool start_pure_ad_model;
	public int start_pure_ad_model_time;

	public int daily_direct_show_buy_times;
	public int start_direct_show_buy_day;
	public int freebonus_mode;
	public int login_reward_strategy;
}
