namespace Org.BouncyCastle.Asn1
{
    /// <summary>
    /// Declares the conversion to Asn1Object that the parser interfaces here extend.
    /// </summary>
    public interface IAsn1Convertible
    {
        Asn1Object ToAsn1Object();
    }
}
