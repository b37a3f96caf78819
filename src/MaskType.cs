/// <summary>
/// Three mask shapes numbered 0 to 2, with Circle as the default.
/// </summary>
public enum MaskType
{
	Circle,
	Rectangle,
	Clone
}
