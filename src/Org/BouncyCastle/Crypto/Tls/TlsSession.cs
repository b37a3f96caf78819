/*
 * Declares a TLS session with its ID, resumability, invalidation and exported parameters.
 */
namespace Org.BouncyCastle.Crypto.Tls
{
    public interface TlsSession
    {
        SessionParameters ExportSessionParameters();

        byte[] SessionID { get; }

        void Invalidate();

        bool IsResumable { get; }
    }
}
