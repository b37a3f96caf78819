/// <summary>
/// Where a suit is worn; the values are the equip slot indexes (hat, jacket, pants).
/// </summary>
public enum SuitPosition
{
    Head,
    Body,
    Leg
}
