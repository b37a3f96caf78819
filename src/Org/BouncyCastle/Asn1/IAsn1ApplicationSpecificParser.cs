/*
 * Declares a parser for application-specific content that reads nested objects.
 */
namespace Org.BouncyCastle.Asn1
{
	public interface IAsn1ApplicationSpecificParser : IAsn1Convertible
	{
		IAsn1Convertible ReadObject();
	}
}
