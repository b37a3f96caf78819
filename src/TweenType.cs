/// <summary>
/// Four tween property kinds numbered 0 to 3, with Alpha as the default.
/// </summary>
public enum TweenType
{
	Alpha,
	Scale,
	Rotate,
	Position
}
