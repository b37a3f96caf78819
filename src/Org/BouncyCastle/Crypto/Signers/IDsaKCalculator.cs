using Org.BouncyCastle.Math;

namespace Org.BouncyCastle.Crypto.Signers
{
	/// <summary>
	/// Use the Init overload that matches IsDeterministic: the random source when it is false, and
	/// d with the message when it is true.
	/// </summary>
	public interface IDsaKCalculator
	{
		/**
		 * Return true if this calculator is deterministic, false otherwise.
		 *
		 * @return true if deterministic, otherwise false.
		 */
		bool IsDeterministic { get; }

		/**
		 * Non-deterministic initialiser.
		 *
		 * @param n the order of the DSA group.
		 * @param random a source of randomness.
		 */
		void Init(BigInteger n, Org.BouncyCastle.Security.SecureRandom random);

		/**
		 * Deterministic initialiser.
		 *
		 * @param n the order of the DSA group.
		 * @param d the DSA private value.
		 * @param message the message being signed.
		 */
		void Init(BigInteger n, BigInteger d, byte[] message);

		/**
		 * Return the next valid value of K.
		 *
		 * @return a K value.
		 */
		BigInteger NextK();
	}
}
