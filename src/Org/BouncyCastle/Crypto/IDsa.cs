using Org.BouncyCastle.Math;
namespace Org.BouncyCastle.Crypto
{
	/// <summary>
	/// The base interface for implementations of the Digital Signature Algorithm.
	/// </summary>
	public interface IDsa
	{
		/// <summary>
		/// The algorithm name.
		/// </summary>
		string AlgorithmName { get; }

		/// <summary>
		/// Initialise the signer for signature generation or signature
		/// verification.
		/// </summary>
		/// <param name="forSigning">If true we are generating a signature, if false
		/// we are verifying.</param>
		/// <param name="parameters">A key parameter object for key/algorithm parameters.</param>
		void Init(bool forSigning, ICipherParameters parameters);

		/// <summary>
		/// Generate a signature for the given message using k random.
		/// </summary>
		/// <param name="message">The message to be signed.</param>
		/// <returns>An array consisting of two BigIntegers representing the r and s components respectively of the DSA signature.</returns>
		BigInteger[] GenerateSignature(byte[] message);

		/// <summary>
		/// Return true if the value r and s represent a DSA signature for
		/// the passed in message.
		/// </summary>
		/// <param name="message">The message that was supposed to have been signed.</param>
		/// <param name="r">The r component of the signature.</param>
		/// <param name="s">The s component of the signature.</param>
		/// <returns>True if the signature is verified, false otherwise.</returns>
		bool VerifySignature(byte[] message, BigInteger r, BigInteger s);
	}
}
