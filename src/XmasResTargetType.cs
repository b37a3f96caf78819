/// <summary>
/// Eight resource target kinds, numbered from Large_Button = 0 to FullScreen_Title = 7.
/// </summary>
public enum XmasResTargetType
{
	Large_Button,
	Small_Button,
	MainBottom,
	Product_Icon,
	Expand,
	Activity,
	Dialog_Title,
	FullScreen_Title
}
