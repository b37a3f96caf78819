/*
 * Declares a collection-changed event. The handler type resolves to the delegate declared here,
 * not to the same-named delegate in Specialized.
 */
using PlatformSupport.Collections.Specialized;

namespace PlatformSupport.Collections.ObjectModel
{
    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }

    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
