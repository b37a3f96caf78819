/// <summary>
/// One row of the product (business) table. Products are listed in id order, so the n-th row is
/// product n. Buying the n-th unit costs cost * coefficient^n; each owned unit earns revenue per
/// production cycle of time seconds; init_number units are owned at the start.
/// </summary>
public class ProductDataConfig {
	public string id;
	public string name;
	public string localizationKey;
	public double cost;
	public double coefficient;
	public double revenue;
	public double time;
	public int init_number;
}
