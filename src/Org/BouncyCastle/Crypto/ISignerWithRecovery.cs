using System;

namespace Org.BouncyCastle.Crypto
{
    /**
     * Signer with message recovery.
     */
    public interface ISignerWithRecovery
        : ISigner
    {
        /**
         * Returns true if the signer has recovered the full message as
         * part of signature verification.
         *
         * @return true if full message recovered.
         */
        bool HasFullMessage();

        /**
         * Returns a reference to what message was recovered (if any).
         *
         * @return full or partial message recovered.
         */
        byte[] GetRecoveredMessage();

        /**
         * Perform an update with the recovered message before adding any other data. This must
         * be the first update method called, and calling it will result in the signer assuming
         * that further calls to update will include message content past what is recoverable.
         *
         * @param signature the signature where the message is to be recovered from.
         * @exception InvalidOperationException if the message has already been set
         */
        void UpdateWithRecoveredMessage(byte[] signature);
    }
}
