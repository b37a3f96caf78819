/// <summary>
/// A gift box as the views show it: its table row and its saved state.
/// </summary>
public class GiftBoxViewModel
{
    public GiftBoxConfig config;

    public GiftBoxSaveModel savemodel;
}

/// <summary>
/// The saved state of a gift box. currentOpenValue is what opens it: the UTC second for the time
/// box, the achievement points for the achievement box.
/// </summary>
public class GiftBoxSaveModel
{
    public long currentOpenValue;
}
