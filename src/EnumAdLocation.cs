/// <summary>
/// Places that show an ad.
/// </summary>
public enum EnumAdLocation
{
    ADLOCATION_DOUBLEREWARDGET
}
