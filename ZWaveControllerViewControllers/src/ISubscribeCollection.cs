using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Utils.UI.Bind
{
    /// <summary>
    /// A collection that tells its subscribers of each change.
    /// </summary>
    public interface ISubscribeCollection<T> : ICollection<T>, INotifyCollectionChanged
    {
    }

    /// <summary>
    /// The observable collection that view models hand out as ISubscribeCollection.
    /// </summary>
    public class SubscribeCollection<T> : ObservableCollection<T>, ISubscribeCollection<T>
    {
    }
}
