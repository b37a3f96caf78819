/// <summary>
/// Two guide view kinds; Normal is 0 and so the default.
/// </summary>
public enum GuideViewType
{
	Normal,
	ManagerView
}
