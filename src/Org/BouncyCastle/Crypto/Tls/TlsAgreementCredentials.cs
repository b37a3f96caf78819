/*
 * Extends TlsCredentials with producing agreement bytes from a peer public key.
 */
namespace Org.BouncyCastle.Crypto.Tls
{
    public interface TlsAgreementCredentials : TlsCredentials
    {
        byte[] GenerateAgreement(AsymmetricKeyParameter peerPublicKey);
    }
}
