/// <summary>
/// Where a guide arrow points. The values index GuideView's arrow objects, so None (no arrow)
/// holds index 0.
/// </summary>
public enum ArrowDir
{
	None,
	Up,
	Right,
	Down,
	Left
}
