/*
 * Lists three window types; Normal is zero and so the default.
 */
namespace Jalsarix
{
    public enum UIWindowType
    {
        Normal = 0,
        Fixed,
        PopUp
    }
}
