/// <summary>
/// Slots of CSVModelControllerCenter's controller array. Count sizes the array, so it stays last.
/// </summary>
public enum CSVModelControllerEnum
{
    PayShortcutModelController,
    Count
}
