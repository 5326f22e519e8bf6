using System.IO.IsolatedStorage;

namespace Dorvira.PhoneServices
{
    /// <summary>
    /// Typed access to the application settings; every change is saved at once.
    /// </summary>
    public class SettingsStorage
    {
        private IsolatedStorageSettings Settings
        {
            get { return IsolatedStorageSettings.ApplicationSettings; }
        }

        /// <summary>
        /// The stored value, or defaultValue when the key is missing or holds another type.
        /// </summary>
        public T GetValueWithDefault<T>(string key, T defaultValue)
        {
            T value;
            return Settings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public void SetValue<T>(string key, T value)
        {
            Settings[key] = value;
            Settings.Save();
        }
    }
}
