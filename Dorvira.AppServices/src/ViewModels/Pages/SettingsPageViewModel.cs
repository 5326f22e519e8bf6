/*
 * Backs the settings page: a GPS permission toggle stored directly in ISettings, and a city and
 * region picker. OnInitialize builds the picker model and preselects the location controller's
 * current city and region. After that, choosing either a city or a region writes the current pair
 * back through SetLocation.
 */
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.DataModels;
using Dorvira.Core;

using Caliburn.Micro;

namespace Dorvira.AppServices.ViewModels.Pages
{
    using Domain = Dorvira.DomainEntities;
    public class SettingsPageViewModel : Screen
    {
        private readonly ILocationController _locationController;
        private readonly ISettings _settings;
        private readonly CityInfoDataModelFactory _cityInfoDataModelFactory;
        private CityInfoDataModel _cityInfo;

        public SettingsPageViewModel(ILocationController locationController, ISettings settings, CityInfoDataModelFactory cityInfoDataModelFactory)
        {
            _locationController = locationController;
            _settings = settings;
            _cityInfoDataModelFactory = cityInfoDataModelFactory;
        }

        public CityInfoDataModel CityInfo
        {
            get { return _cityInfo; }
            set
            {
                _cityInfo = value;
                NotifyOfPropertyChange(() => CityInfo);
            }
        }

        /// <summary>
        /// Reads and writes the setting itself; the setter also tells CityInfo to refresh
        /// CanUseLocation, so CityInfo must already exist from OnInitialize.
        /// </summary>
        public bool CanUseGps
        {
            get { return _settings.CanUseLocation; }
            set
            {
                _settings.CanUseLocation = value;
                NotifyOfPropertyChange(() => CanUseGps);
                CityInfo.NotifyOfPropertyChange("CanUseLocation");
            }
        }

        public bool OpenCitySlector { get; set; }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            CityInfo = _cityInfoDataModelFactory.Create(true, true, false, "Вся Россия");

            // City and region are preselected only when the controller has them; each list item
            // wraps the entity with its name.
            if(_locationController.City != null)
            {
                var city = _locationController.City;
                CityInfo.SelectedCity = new ListItemDataModel<Domain.CityOrRegion>(city, city.Name, null);
            }

            if(_locationController.Region != null)
            {
                var region = _locationController.Region;
                CityInfo.SelectedRegion = new ListItemDataModel<Domain.CityOrRegion>(region, region.Name, null);
            }

            // Handlers are attached after the preselection, so the preselection itself does not
            // call SetLocation; both events share one handler.
            CityInfo.CitySelected += CityInfo_CitySelected;
            CityInfo.RegionSelected += CityInfo_CitySelected;
        }

        private void CityInfo_CitySelected(Domain.CityOrRegion obj)
        {
            // Ignores its argument and saves both current selections together, even if only one
            // changed.
            _locationController.SetLocation((Domain.CityOrRegion)CityInfo.SelectedCity, (Domain.CityOrRegion)CityInfo.SelectedRegion);
        }
    }
}
