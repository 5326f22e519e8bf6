// Stand-in for Silverlight's System.Windows.DependencyObject (Windows Phone): per-object property store,
// change callbacks fire on SetValue; every object shares the one UI dispatcher.
using System.Collections.Generic;
using System.Windows.Threading;

namespace System.Windows
{
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public Dispatcher Dispatcher
        {
            get { return Dispatcher.Current; }
        }

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return _values.TryGetValue(dp, out value) ? value : dp.DefaultValue;
        }

        /// <summary>
        /// Stores the value and, when it differs from the old one, calls the property's change callback.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            var oldValue = GetValue(dp);
            _values[dp] = value;
            if (!Equals(oldValue, value))
            {
                dp.OnChanged(this, new DependencyPropertyChangedEventArgs(dp, oldValue, value));
            }
        }

        public void ClearValue(DependencyProperty dp)
        {
            var oldValue = GetValue(dp);
            _values.Remove(dp);
            if (!Equals(oldValue, dp.DefaultValue))
            {
                dp.OnChanged(this, new DependencyPropertyChangedEventArgs(dp, oldValue, dp.DefaultValue));
            }
        }
    }
}
