using System.IO;

namespace Org.BouncyCastle.Utilities.Encoders
{
	/// <remarks>Generic interface for encoding and decoding.</remarks>
	public interface IEncoder
	{
		/// <remarks>Encode the input data producing a base 64 encoded byte array.</remarks>
		/// <returns>A byte array containing the base 64 encoded data.</returns>

		int Encode(byte[] data, int off, int length, Stream outStream);

		/// <remarks>Decode the base 64 encoded input data.</remarks>
		/// <returns>The number of bytes produced.</returns>
		int Decode(byte[] data, int off, int length, Stream outStream);

		/// <remarks>Decode the base 64 encoded string data.</remarks>
		/// <returns>The number of bytes produced.</returns>
		int DecodeString(string data, Stream outStream);
	}
}
