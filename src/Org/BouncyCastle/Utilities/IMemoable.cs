using System;

namespace Org.BouncyCastle.Utilities
{
	/// <summary>
	/// Base interface for a memoable object.
	/// </summary>
    public interface IMemoable
	{
		/// <summary>
		/// Produce a copy of this object with its configuration and in its current state.
		/// <p>
		/// The returned object may be used simply to store the state, or may be used as a similar object
		/// starting from the copied state.
		/// </p>
		/// </summary>
		IMemoable Copy();

		/// <summary>
		/// Restore a copied object state into this object.
		/// <p>
		/// Implementations of this method <em>should</em> try to avoid or minimise memory allocation to perform the reset.
		/// </p>
		/// </summary>
		/// <param name="other">An object originally {@link #Copy() copied} from an object of the same type as this instance.</param>
		/// <exception cref="InvalidCastException">if the provided object is not of the correct type.</exception>
		void Reset(IMemoable other);
	}
}
