/// <summary>
/// Guides that other views wait for; notification 50 carries the finished one as an int. The
/// activity column reads the same message as a bought PurchaseProductId (0, 1, ...), so guide
/// values stand apart from those: the end of a guide removes no offer.
/// </summary>
public enum GuideEnum
{
    duckToStreet = 100
}
