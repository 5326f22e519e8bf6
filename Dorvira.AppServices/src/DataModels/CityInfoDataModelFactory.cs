/*
 * Builds CityInfoDataModel instances from the data provider, settings, location controller and
 * city detection model given once to the constructor. Each call shares these same instances and
 * adds its own flags.
 */
using Dorvira.AppServices.Controllers;
using Dorvira.DomainLogic;
using Caliburn.Micro;

namespace Dorvira.AppServices.DataModels
{
    public class CityInfoDataModelFactory
    {
        private readonly IDorviraDataProvider _dataProvider;
        private readonly ISettings _settings;
        private readonly ILocationController _locationController;
        private readonly CityDetectionDataModel _detectionDataModel;

        public CityInfoDataModelFactory(IDorviraDataProvider dataProvider, ISettings settings, ILocationController locationController, CityDetectionDataModel detectionDataModel)
        {
            _dataProvider = dataProvider;
            _settings = settings;
            _locationController = locationController;
            _detectionDataModel = detectionDataModel;
        }

        /// <summary>
        /// A new OverlayBusyIndicator is resolved from IoC on every call. The two selection flags,
        /// the metro flag and emptyText (default null) pass through unchanged.
        /// </summary>
        public CityInfoDataModel Create(bool allowNoSelectionOfRegion,bool allowNoSelectionOfCity, bool loadMetro, string emptyText = null)
        {
            return new CityInfoDataModel(_dataProvider, _settings, _locationController, IoC.Get<OverlayBusyIndicator>(), _detectionDataModel, allowNoSelectionOfRegion, allowNoSelectionOfCity, loadMetro, emptyText);
        }
    }
}
