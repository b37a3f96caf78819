/*
 * Extends TlsCredentials by signing a given hash and reporting the signature and hash algorithm.
 */
namespace Org.BouncyCastle.Crypto.Tls
{
    public interface TlsSignerCredentials
        : TlsCredentials
    {
        byte[] GenerateCertificateSignature(byte[] hash);

        SignatureAndHashAlgorithm SignatureAndHashAlgorithm { get; }
    }
}
