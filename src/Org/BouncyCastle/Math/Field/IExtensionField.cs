/*
 * Extends a finite field with its subfield and its degree over it.
 */
namespace Org.BouncyCastle.Math.Field
{
    public interface IExtensionField : IFiniteField
    {
        IFiniteField Subfield { get; }
        int Degree { get; }
    }
}
