/// <summary>
/// Guides that other views wait for; notification 50 carries the finished one as an int.
/// </summary>
public enum GuideEnum
{
    duckToStreet
}
