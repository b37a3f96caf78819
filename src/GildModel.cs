/// <summary>
/// One level of the gild table (CSV/gild_config): what raising a business to this level costs in
/// gild currency, and the profit multiplier the business then has.
/// </summary>
public class GildModel
{
    public int level;

    public int cost;

    public double profit;
}
