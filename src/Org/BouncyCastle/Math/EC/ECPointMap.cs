namespace Org.BouncyCastle.Math.EC
{
    /**
     * Interface for points on elliptic curves that may be mapped to another curve through an
     * isomorphism.
     */
    public interface ECPointMap
    {
        /// <summary>
        /// Returns the image of p under the isomorphism, on the target curve.
        /// </summary>
        ECPoint Map(ECPoint p);
    }
}
