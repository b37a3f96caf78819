namespace Org.BouncyCastle.Crypto
{
	/// <summary>
	/// Interface that a generator of asymmetric cipher key pairs should conform to.
	/// </summary>
	public interface IAsymmetricCipherKeyPairGenerator
	{
		/// <summary>
		/// Intialise the key pair generator.
		/// </summary>
		/// <param name="parameters">The parameters for the generator initialisation.</param>
		void Init(KeyGenerationParameters parameters);

		/// <summary>
		/// Return an AsymmetricCipherKeyPair containing the generated keys.
		/// </summary>
		/// <returns>An AsymmetricCipherKeyPair containing the generated keys.</returns>
		AsymmetricCipherKeyPair GenerateKeyPair();
	}
}
