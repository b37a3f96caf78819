/// <summary>
/// The Christmas offer entry. The factory adds it only during the Christmas event; it shows while
/// the remote switch turns the Christmas look on, until the offer is bought.
/// </summary>
public class XmasOfferChecker : IActivityChecker
{
    public bool ShouldShow(bool isShowing)
    {
        return true;
    }

    public bool Unlocked
    {
        get { return Jalsarix.Singleton<Jalsarix.CommonDataManager>.Instance.XmasUIEnable; }
    }

    public ActivityType ActivityType
    {
        get { return ActivityType.XmasOffer; }
    }
}
