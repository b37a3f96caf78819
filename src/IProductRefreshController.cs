/// <summary>
/// A single method that takes an elapsed time interval and the ProductItemView to update.
/// </summary>
public interface IProductRefreshController
{
	void RefreshProgerss(float timeInterval, ProductItemView item);
}
