/// <summary>
/// Three constant button name strings, one each for gray, orange and yellow.
/// </summary>
public static class StoryConst
{
	public const string MAP_BTN_GRAY = "Map_Btn_Gray";

	public const string MAP_BTN_ORANGE = "Map_Btn_Orange";

	public const string MAP_BTN_YELLOW = "Map_Btn_Yellow";
}
