/// <summary>
/// The remote bonus_config's fly_free_bonus: the seconds between two showings of the flying free
/// bonus offer; without a remote config, the default.
/// </summary>
public class FlyFreeBonusConfig
{
	public int interval = 300;
}
