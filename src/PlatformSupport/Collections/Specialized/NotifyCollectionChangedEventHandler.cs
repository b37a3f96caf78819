/*
 * Declares a handler that takes a sender and collection-change event arguments.
 */
namespace PlatformSupport.Collections.Specialized
{
    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
