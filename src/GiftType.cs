/// <summary>
/// The gift boxes of the challenge window: the one that opens after a wait and the one that opens
/// at enough achievement points.
/// </summary>
public enum GiftType
{
    Time,
    Achievement
}
