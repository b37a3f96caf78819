/// <summary>
/// The saved free bonus state: the turn of the offer in effect (an index into the offers of the
/// current mode, wrapping), when an offer was last shown (UTC seconds) and whether the current one
/// was claimed.
/// </summary>
public class FreeBonusSaveModel
{
	public int currentIndex;

	public long lastShowTime;

	public bool hasWatch;
}
