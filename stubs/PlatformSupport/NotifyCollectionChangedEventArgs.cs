// Stand-in for PlatformSupport's NotifyCollectionChangedEventArgs, named by the collection-changed handlers
// in src/PlatformSupport.
using System;

namespace PlatformSupport.Collections.Specialized
{
	public class NotifyCollectionChangedEventArgs : EventArgs
	{
	}
}
