/// <summary>
/// The tabs of the career window; WindowContextData_ShowCareerView.menuTab carries one as an int.
/// </summary>
public enum CareerMenuTab
{
    Swag,
    Inventory,
    Statistics,
    Elements
}
