/// <summary>
/// The daily special offer entry: once the store has sent its daily offers, until the offer is
/// bought.
/// </summary>
public class DailyOfferChecker : IActivityChecker
{
    public bool ShouldShow(bool isShowing)
    {
        return !Jalsarix.Singleton<Jalsarix.CommonDataManager>.Instance.IsBuy19_99DailyOffer;
    }

    public bool Unlocked
    {
        get { return Singleton<RemoteDataManager>.Instance.mDailyOffer != null; }
    }

    public ActivityType ActivityType
    {
        get { return ActivityType.DailyOffer; }
    }
}
