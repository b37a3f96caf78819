/*
 * Lists three show modes; DoNothing is zero, so a default value means DoNothing.
 */
namespace Jalsarix
{
    public enum UIWindowShowMode
    {
        DoNothing = 0,
        HideOtherWindow,
        DestoryOtherWindow
    }
}
