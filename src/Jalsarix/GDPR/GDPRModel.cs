/*
 * Serializable holder for the privacy-policy URL that the consent dialog opens.
 */
using System;
using UnityEngine;

namespace Jalsarix.GDPR
{
    [Serializable]
    public class GDPRModel
    {
        public string privacy_url;
    }
}
