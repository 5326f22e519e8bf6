// Stand-in for Caliburn.Micro 1.x IObservableCollection<T>: a list that reports its changes, with bulk
// add and remove.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Caliburn.Micro
{
    public interface IObservableCollection<T> : IList<T>, INotifyPropertyChanged, INotifyCollectionChanged
    {
        void AddRange(IEnumerable<T> items);

        void RemoveRange(IEnumerable<T> items);
    }
}
