/// <summary>
/// The cash express entry: shown for good from its position on; the window it opens sells and
/// spends the charges.
/// </summary>
public class CashExpressChecker : IActivityChecker
{
    public bool ShouldShow(bool isShowing)
    {
        return true;
    }

    public bool Unlocked
    {
        get { return FeaturePosition.Reached(GameConst.SHOW_CASH_EXPRESS_POSITION); }
    }

    public ActivityType ActivityType
    {
        get { return ActivityType.CashExpress; }
    }
}
