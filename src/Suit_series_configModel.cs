/// <summary>
/// A suit series: suits sold together, found by id (ISuitDataProvider.GetSeriesModelBySeriesID).
/// </summary>
public class Suit_series_configModel
{
	public int id;
}
