/*
 * Lists three window closing modes numbered from 1, so zero matches none of them.
 */
namespace Jalsarix
{
    public enum CloseWindowType
    {
        CloseWindow = 1,
        HideWindow,
        CloseWindowNoAnim
    }
}
