/*
 * Persists user settings through SettingsStorage, using one fixed string key per property. When
 * nothing is stored, getters fall back to a default: false for the flags, an empty string for the
 * last entered contact details and null for the city and region. Each set writes straight through
 * to storage.
 */
using Dorvira.PhoneServices;
using Dorvira.AppServices.Tombstoning.DTO;
using Dorvira.DomainEntities;
using CityOrRegion = Dorvira.AppServices.Tombstoning.DTO.CityOrRegion;

namespace Dorvira.AppServices.Impl
{
	public class DorviraSettings : ISettings
	{
        private readonly SettingsStorage _settingsStorage;

        public DorviraSettings(SettingsStorage settingsStorage)
        {
            _settingsStorage = settingsStorage;
        }

        private SettingsStorage Storage
        {
            get { return _settingsStorage; }
        }

        public bool CanUseLocation
        {
            // Stored values are found by these key strings; changing a key makes earlier saved
            // values unreachable, and the default is returned instead.
            get { return Storage.GetValueWithDefault("can_use_location", false); }
            set { Storage.SetValue("can_use_location", value); }
        }

        public string LastEnteredEmail
        {
            get { return Storage.GetValueWithDefault("last_email", string.Empty); }
            set { Storage.SetValue("last_email", value); }
        }

        public string LastEnteredName
        {
            get { return Storage.GetValueWithDefault("last_name", string.Empty); }
            set { Storage.SetValue("last_name", value); }
        }

        public string LastEnteredPhone
        {
            get { return Storage.GetValueWithDefault("last_phone", string.Empty); }
            set { Storage.SetValue("last_phone", value); }
        }

        public bool LastDontAcceptEmail
        {
            get { return Storage.GetValueWithDefault("last_dont_accept_email", false); }
            set { Storage.SetValue("last_dont_accept_email", value); }
        }

        public bool IsLocationSet
        {
            get { return Storage.GetValueWithDefault("user_location_set", false); }
            set { Storage.SetValue("user_location_set", value); }
        }

        /// <summary>
        /// Кэшированный город для запросов к API.
        /// </summary>
        public CityOrRegion City
        {
            // CityOrRegion is the Tombstoning DTO type chosen by the using alias; null means no
            // city has been stored.
            get { return Storage.GetValueWithDefault<CityOrRegion>("user_location", null); }
            set { Storage.SetValue("user_location", value); }
        }

        /// <summary>
        /// Кэшированный регион для запросов к API.
        /// </summary>
        public CityOrRegion Region
        {
            // Stored under its own key, separate from City, so the two can be set independently.
            get { return Storage.GetValueWithDefault<CityOrRegion>("user_region_location", null); }
            set { Storage.SetValue("user_region_location", value); }
        }
	}
}
