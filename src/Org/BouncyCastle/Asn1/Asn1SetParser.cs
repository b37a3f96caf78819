/*
 * Declares a parser that reads a set's elements through ReadObject.
 */
namespace Org.BouncyCastle.Asn1
{
    public interface Asn1SetParser
        : IAsn1Convertible
    {
         IAsn1Convertible ReadObject();
    }
}
