namespace Org.BouncyCastle.Crypto.Modes.Gcm
{
    /// <summary>
    /// Init with H must come before any MultiplyH call.
    /// </summary>
    public interface IGcmMultiplier
    {
        /**
         * Prepare with the given subject hash key.
         *
         * @param H the 'subject hash key'
         */
        void Init(byte[] H);

        /**
         * Perform multiplication by secret (subject key) on x.
         *
         * @param x the input/output value, modified in-place
         */
        void MultiplyH(byte[] x);
    }
}
