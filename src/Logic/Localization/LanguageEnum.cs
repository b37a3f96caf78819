/*
 * Lists the supported languages. CN is zero, the default value.
 */
using UnityEngine;
namespace Logic.Localization
{
    public enum LanguageEnum
    {
        CN, 
        EN
    }
}
