using Org.BouncyCastle.Crypto.Modes.Gcm;

namespace Org.BouncyCastle.Crypto.Modes.Gcm
{
    /**
     * An exponentiation helper for fast multiplication in integer powers of x.
     */
    public interface IGcmExponentiator
    {
        /**
         * Sets the base to the given value.
         * 
         * @param x The value to set as the base.
         */
        void Init(byte[] x);

        /**
         * Multiplies the passed in value by the stored value raised to the specified power.
         * 
         * @param pow The exponent, always greater than zero.
         * @param output The value that is to be multiplied.
         */
        void ExponentiateX(long pow, byte[] output);
    }
}
