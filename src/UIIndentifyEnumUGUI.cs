/// <summary>
/// Sixteen UGUI component and object kinds, numbered from Transform = 0 to HorizontalLayoutGroup =
/// 15.
/// </summary>
public enum UIIndentifyEnumUGUI
{
	Transform,
	GameObject,
	Text,
	Button,
	Image,
	RawImage,
	InputField,
	Scrollbar,
	ScrollRect,
	Slider,
	Toggle,
	ToggleGroup,
	LayoutElement,
	LayoutGroup,
	VerticalLayoutGroup,
	HorizontalLayoutGroup
}
