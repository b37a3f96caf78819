/*
 * Describes a polynomial by its degree and the exponents present in it.
 */
namespace Org.BouncyCastle.Math.Field
{
    public interface IPolynomial
    {
        int Degree { get; }
        int[] GetExponentsPresent();
    }
}
