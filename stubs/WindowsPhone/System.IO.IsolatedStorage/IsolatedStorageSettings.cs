// Stand-in for the Windows Phone System.IO.IsolatedStorage.IsolatedStorageSettings: the application's
// key-value settings, kept in memory for the life of the process (Save keeps nothing more).
using System.Collections.Generic;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private static readonly IsolatedStorageSettings _applicationSettings = new IsolatedStorageSettings();
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        private IsolatedStorageSettings()
        {
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return _applicationSettings; }
        }

        public object this[string key]
        {
            get { return _values[key]; }
            set { _values[key] = value; }
        }

        public bool Contains(string key)
        {
            return _values.ContainsKey(key);
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            object stored;
            if (_values.TryGetValue(key, out stored) && stored is T)
            {
                value = (T)stored;
                return true;
            }
            value = default(T);
            return false;
        }

        public bool Remove(string key)
        {
            return _values.Remove(key);
        }

        public void Clear()
        {
            _values.Clear();
        }

        /// <summary>
        /// The phone's Save writes the settings to isolated storage so they outlive the app; this
        /// stub's Save does nothing.
        /// </summary>
        public void Save()
        {
        }
    }
}
