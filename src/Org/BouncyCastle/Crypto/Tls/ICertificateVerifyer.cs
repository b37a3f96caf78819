/*
 * Decides whether a certificate chain is accepted for a target URI.
 */
using System;
using Org.BouncyCastle.Asn1.X509;

namespace Org.BouncyCastle.Crypto.Tls
{
    public interface ICertificateVerifyer
    {
        bool IsValid(Uri targetUri, X509CertificateStructure[] certs);
    }
}
