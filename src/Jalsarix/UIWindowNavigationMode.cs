/*
 * Lists two navigation modes; IgnoreNavigation is zero and so the default.
 */
namespace Jalsarix
{
    public enum UIWindowNavigationMode
    {
        IgnoreNavigation = 0,
        NormalNavigation,
    }
}
