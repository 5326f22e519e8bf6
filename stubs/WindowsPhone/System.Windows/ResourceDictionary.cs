// Stand-in for Silverlight's System.Windows.ResourceDictionary (Windows Phone).
using System.Collections.Generic;

namespace System.Windows
{
    /// <summary>
    /// Only a flat keyed store: unlike Silverlight's ResourceDictionary, this stub has no
    /// MergedDictionaries, Source, Add or Count.
    /// </summary>
    public class ResourceDictionary : DependencyObject
    {
        private readonly Dictionary<object, object> _items = new Dictionary<object, object>();

        public object this[object key]
        {
            get
            {
                object value;
                return _items.TryGetValue(key, out value) ? value : null;
            }
            set { _items[key] = value; }
        }

        public bool Contains(object key)
        {
            return _items.ContainsKey(key);
        }
    }
}
