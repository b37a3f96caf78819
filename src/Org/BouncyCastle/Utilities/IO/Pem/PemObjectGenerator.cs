/*
 * Declares a single method that produces a PemObject.
 */
namespace Org.BouncyCastle.Utilities.IO.Pem
{
    public interface PemObjectGenerator
    {
        PemObject Generate();
    }
}
