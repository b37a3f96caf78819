namespace Org.BouncyCastle.Math.EC.Endo
{
    /**
     * Interface for endomorphisms to standardise access to the resources needed to use them.
     */
    public interface ECEndomorphism
    {
        ECPointMap PointMap { get; }
        /// <summary>
        /// When false, PointMap gives no speed gain for scalar multiplication.
        /// </summary>
        bool HasEfficientPointMap { get; }
    }
}
