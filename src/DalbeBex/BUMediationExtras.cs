using System.Collections.Generic;
using UnityEngine;

namespace DalbeBex
{
    /// <summary>
    /// Subclasses supply the native builder class names. Extras starts empty, never null, and only
    /// subclasses can replace it.
    /// </summary>
    public abstract class BUMediationExtras
    {
        public BUMediationExtras()
        {
            Extras = new Dictionary<string, string>();
        }

        /// <summary>
        /// get extras for IOS array
        /// </summary>
        public Dictionary<string, string> Extras { get; protected set; }

        /// <summary>
        /// for android
        /// </summary>
        public abstract string AndroidMediationExtraBuilderClassName { get; }

        /// <summary>
        /// for ios
        /// </summary>
        public abstract string IOSMediationExtraBuilderClassName { get; }
    }
}
