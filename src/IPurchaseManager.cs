/// <summary>
/// Purchase entry point with a string Init, a click handler for each product id, and an IsInit
/// flag.
/// </summary>
public interface IPurchaseManager
{
	void Init(string str);

	void OnPurchaseClicked(string productId);

	bool IsInit { get; }
}
