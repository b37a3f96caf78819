public enum UIIndentifyEnumNGUI
{
	/// <summary>
	/// Transform and GameObject share values 0 and 1 with the UGUI enum.
	/// </summary>
	Transform,
	GameObject,
	UILabel,
	UISprite,
	UIGrid,
	UIWidget,
	UI2DSpriteAnimation,
	UIAnchor,
	UIAtlas,
	UICamera,
	UIColorPicker,
	UICustomSpriteAnimation,
	UIFont,
	UIInput,
	UIInputOnGUI,
	UILocalize,
	UIOrthoCamera,
	UIPanel,
	UIRoot,
	UISpriteAnimation,
	UIStretch,
	UITextList,
	UITexture,
	UITooltip,
	UIViewport
}
