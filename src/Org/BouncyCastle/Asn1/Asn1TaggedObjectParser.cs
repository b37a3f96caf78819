using System;

namespace Org.BouncyCastle.Asn1
{
    /// <summary>
    /// Parser interface for an Asn1TaggedObject object.
    /// </summary>
    public interface Asn1TaggedObjectParser
        : IAsn1Convertible
    {
        /// <summary>
        /// Return the tag number associated with this object - tags implicit in their context
        /// should return DERTags.Missing as their tag number.
        /// </summary>
        int TagNo { get; }

        /**
         * Returns either an implicitly tagged basic object, or an Asn1SequenceParser,
         * Asn1SetParameter, or another Asn1TaggedObjectParser.
         *
         * @param tag the tag number expected for the nested object.
         * @param isExplicit true if the expected object is explicitly tagged.
         * @return an IAsn1Convertible
         * @exception IOException if processing fails.
         * @exception InvalidOperationException if the tag number is wrong.
         */
        IAsn1Convertible GetObjectParser(int tag, bool isExplicit);
    }
}
