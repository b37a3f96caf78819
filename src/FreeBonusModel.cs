/// <summary>
/// One free bonus offer of CSV/free_bonus, or of the remote bonus_config's free_bonus list that
/// replaces the table. mode: MODE_NORMAL offers take turns in normal play, MODE_CRAZY ones in
/// pure-ad mode.
/// </summary>
public class FreeBonusModel : FreeBonusViewModel
{
	public const int MODE_NORMAL = 0;

	public const int MODE_CRAZY = 1;

	public int id;

	public int mode;
}
