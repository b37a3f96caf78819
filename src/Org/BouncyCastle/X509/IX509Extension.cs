using System;

using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Utilities.Collections;

namespace Org.BouncyCastle.X509
{
	/// <remarks>Interface for operations common to X509 extensions.</remarks>
	public interface IX509Extension
	{
		/// <returns>A <code>ISet</code> of critical extension OIDs.</returns>
		ISet GetCriticalExtensionOids();

		/// <returns>A <code>ISet</code> of non-critical extension OIDs.</returns>
		ISet GetNonCriticalExtensionOids();

		/// <summary>
		/// The attribute only warns, so string-OID callers still compile.
		/// </summary>
		[Obsolete("Use version taking a DerObjectIdentifier instead")]
		Asn1OctetString GetExtensionValue(string oid);

		/// <summary>
		/// Returns null when the extension is absent; the octet string wraps the DER encoding.
		/// </summary>
		Asn1OctetString GetExtensionValue(DerObjectIdentifier oid);
	}
}
