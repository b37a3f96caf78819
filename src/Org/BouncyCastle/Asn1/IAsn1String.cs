/*
 * Declares a value that renders itself as a string through GetString.
 */
namespace Org.BouncyCastle.Asn1
{
    public interface IAsn1String
    {
        string GetString();
    }
}
