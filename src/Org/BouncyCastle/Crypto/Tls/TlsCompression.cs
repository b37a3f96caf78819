/*
 * Wraps a stream for compression or for decompression and returns the wrapping stream.
 */
using System.IO;

namespace Org.BouncyCastle.Crypto.Tls
{
    public interface TlsCompression
    {
        Stream Compress(Stream output);
        Stream Decompress(Stream output);
    }
}
