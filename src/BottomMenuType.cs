/// <summary>
/// The buttons of the bottom menu. BottomMenuView walks the values 0 to 7 and names each button
/// after its value.
/// </summary>
public enum BottomMenuType
{
    Mails,
    Managers,
    Upgrades,
    Angels,
    Quest,
    Explore,
    Options,
    Feedback
}
