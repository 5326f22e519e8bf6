// Stand-in for Caliburn.Micro 1.x BindableCollection<T>: an ObservableCollection whose bulk changes are
// reported once, as a Reset.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Caliburn.Micro
{
    public class BindableCollection<T> : ObservableCollection<T>, IObservableCollection<T>
    {
        private bool _isNotifying = true;

        public BindableCollection()
        {
        }

        public BindableCollection(IEnumerable<T> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Adds the items without an event per item, then raises one Reset.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            _isNotifying = false;
            try
            {
                foreach (var item in items)
                    Add(item);
            }
            finally
            {
                _isNotifying = true;
            }
            RaiseReset();
        }

        /// <summary>
        /// Removes the items without an event per item, then raises one Reset.
        /// </summary>
        public void RemoveRange(IEnumerable<T> items)
        {
            _isNotifying = false;
            try
            {
                foreach (var item in items)
                    Remove(item);
            }
            finally
            {
                _isNotifying = true;
            }
            RaiseReset();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_isNotifying)
                base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_isNotifying)
                base.OnPropertyChanged(e);
        }

        private void RaiseReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
