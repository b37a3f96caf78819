using System;

namespace Org.BouncyCastle.Math.EC.Endo
{
    /**
     * Interface for endomorphisms which exploit the "efficiently-computable endomorphism" \phi
     * to accelerate elliptic curve scalar multiplication.
     */
    public interface GlvEndomorphism : ECEndomorphism
    {
        /**
         * @return the decomposition of k as k1 + lambda * k2 (mod n) (or at least a small multiple
         * of k)
         */
        BigInteger[] DecomposeScalar(BigInteger k);
    }
}
