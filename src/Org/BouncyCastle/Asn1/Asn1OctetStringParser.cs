using System.IO;

namespace Org.BouncyCastle.Asn1
{
    /**
     * Parser interface for an Asn1OctetString object.
     */
    public interface Asn1OctetStringParser
        : IAsn1Convertible
    {
        /// <summary>
        /// Returns the octet content as a stream rather than as a byte array.
        /// </summary>
        Stream GetOctetStream();
    }
}
