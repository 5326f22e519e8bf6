// Stand-in for Caliburn.Micro 1.x (phone) PropertyChangedBase: INotifyPropertyChanged with a switch
// that silences notifications. Handlers run on the calling thread.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Caliburn.Micro
{
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public PropertyChangedBase()
        {
            IsNotifying = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// While false, NotifyOfPropertyChange raises nothing.
        /// </summary>
        public bool IsNotifying { get; set; }

        /// <summary>
        /// Raises PropertyChanged for the name; an empty name tells that every property changed.
        /// </summary>
        public virtual void NotifyOfPropertyChange(string propertyName)
        {
            if (!IsNotifying)
                return;
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises PropertyChanged for the member the expression names, e.g. () => Title.
        /// </summary>
        public void NotifyOfPropertyChange<TProperty>(Expression<Func<TProperty>> property)
        {
            NotifyOfPropertyChange(MemberNames.Of(property));
        }
    }
}
