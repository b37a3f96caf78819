/*
 * Lists collider modes for a window; None is zero and so the default.
 */
namespace Jalsarix
{
    public enum UIWindowColliderMode
    {
        None = 0,
        Normal,
        WithBg
    }
}
