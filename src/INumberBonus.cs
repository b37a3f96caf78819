/// <summary>
/// Double-based bonus; ApplyBonus returns the adjusted value instead of changing an argument.
/// </summary>
public interface INumberBonus
{
	double ApplyBonus(double originNumber);

	void UpdateBonus(double value);

	double bonus { get; }
}
