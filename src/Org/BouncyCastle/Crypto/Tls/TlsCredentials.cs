/*
 * Base credential exposing a Certificate, which agreement and encryption credentials extend.
 */
namespace Org.BouncyCastle.Crypto.Tls
{
    public interface TlsCredentials
    {
         Certificate Certificate { get; }
    }
}
