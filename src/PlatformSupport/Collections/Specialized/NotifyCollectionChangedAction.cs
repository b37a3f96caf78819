/*
 * Lists five kinds of collection change; Add is zero and so the default.
 */
namespace PlatformSupport.Collections.Specialized
{
    public enum NotifyCollectionChangedAction
    {
        Add,
        Remove,
        Replace,
        Move,
		Reset
	}
}
