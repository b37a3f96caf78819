namespace Org.BouncyCastle.Math.EC.Multiplier
{
    /**
     * Interface for classes encapsulating a point multiplication algorithm
     * for {@link ECPoint}s.
     */
    public interface ECMultiplier
    {
        /**
        * Multiplies the <code>ECPoint p</code> by <code>k</code>, i.e.
        * <code>p</code> is added <code>k</code> times to itself.
        * @param p The {@link ECPoint} to be multiplied.
        * @param k The factor by which <code>p</code> is multiplied.
        * @return <code>p</code> multiplied by <code>k</code>.
        */

        ECPoint Multiply(ECPoint p, BigInteger k);
    }
}
