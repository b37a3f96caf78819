/// <summary>
/// Dialog kinds numbered 1 to 7; the default value 0 has no name.
/// </summary>
public enum GuideCharacterDialogType
{
	CharacterDialogType_1 = 1,
	CharacterDialogType_2,
	CharacterDialogType_3,
	CharacterDialogType_4,
	CharacterDialogType_5,
	CharacterDialogType_6,
	CharacterDialogType_7
}
