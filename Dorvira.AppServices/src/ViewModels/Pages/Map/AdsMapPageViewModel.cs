using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Linq;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.Exceptions;
using Caliburn.Micro;
using Dorvira.DomainEntities;
using Dorvira.DomainLogic;
using System.Windows.Threading;
using Dorvira.PhoneServices;
using Microsoft.Phone.Controls.Maps;
using Microsoft.Phone.Controls.Maps.Core;
using ClusteredMap;
using GeoPoint = Dorvira.DomainEntities.GeoPoint;

namespace Dorvira.AppServices.ViewModels.Pages.Map
{
    public class AdsMapPageViewModel : AdsPageViewModelBase
    {
        // стандартные уровни зума, из которых выбираем
        private const int ALL_RUSSIA_ZOOM = 4;
        private const int REGION_ZOOM = 6;
        private const int CITY_ZOOM = 11;
        private const int METRO_ZOOM = 16;
        private const int ADS_LIMIT = 20;
        private readonly ISettings _settings;
        private readonly IGpsNavigator _gpsNavigator;

        private LocationRect _geoBounds;

        private List<AdMapDataModel> _ads;
        private readonly DispatcherTimer _timer;
        private int _adsCount;
        private int _adsOnMapCount;

        private readonly ILocationController _locationController;
        private GeoCoordinate _userLocation;
        private bool _isLocationUsageAllowedByUser;
        private IMapView _mapView;
        private AdsRequestParametersContainer _lastAdsRequest;

        public AdsMapPageViewModel(ListDataLoaderFactory listDataLoaderFactory, IDorviraDataProvider dorviraDataProvider, AdController adController,
            INavigationService navigationService, IGenericStorage<Tombstoning.DTO.AdSearchFilter> favoritesStorage, IGlobalBusyIndicatorManager busyIndicator, IAnalytics analytics,
            ISettings settings, StoredQueryController queryController, ILocationController locationController, IGpsNavigator gpsNavigator)
            : base(listDataLoaderFactory, dorviraDataProvider, adController, navigationService, favoritesStorage, busyIndicator, analytics, locationController, queryController)
        {
            _settings = settings;
            _gpsNavigator = gpsNavigator;
            _locationController = locationController;
            _timer = new DispatcherTimer();
            // Each map move restarts this timer, so the request is sent only once the map has been
            // still for 250 ms. Tick runs on the UI thread, which lets the handler touch bound
            // properties directly.
            _timer.Tick += (param, ev) => GetDataFromServiceAsync();
            _timer.Interval = TimeSpan.FromMilliseconds(250);
        }

        public LocationRect TargetGeoBounds
        {
            // Before a view is attached this returns a default rectangle, and a request sent then
            // is built from its corners.
            get { return _mapView == null ? new LocationRect() : _mapView.TargetRectangle; }
        }

        public LocationRect GeoBounds
        {
            get { return _geoBounds; }
            set { _geoBounds = value; GeoBoundsChanged(); }
        }

        public int AdsCount
        {
            get { return _adsCount; }
            set { _adsCount = value; NotifyOfPropertyChange("AdsCount"); }
        }

        public List<AdMapDataModel> Ads
        {
            get { return _ads; }
            set { _ads = value; NotifyOfPropertyChange(() => Ads);}
        }

        // Количество объявлений на карте. Отдельная переменная из-за биндинга в AppBar
        public int AdsOnMapCount
        {
            get { return _adsOnMapCount; }
            set { _adsOnMapCount = value; NotifyOfPropertyChange("AdsOnMapCount"); }
        }

        // текущее местонахождение пользователя
        public GeoCoordinate UserLocation
        {
            get { return _userLocation; }
            set
            {
                _userLocation = value;
                NotifyOfPropertyChange("UserLocation");
                NotifyOfPropertyChange("IsUserLocationAvailable");
            }
        }

        // уровень текущего зума
        public double ZoomLevel { get; set; }

        // установлен ли флаг использования сервисов геопозиции
        public bool IsLocationUsageAllowedByUser
        {
            get { return _isLocationUsageAllowedByUser; }
            set
            {
                _isLocationUsageAllowedByUser = value;
                NotifyOfPropertyChange(() => IsLocationUsageAllowedByUser);
            }
        }

        public MapMode MapMode { get; set; }

        // Вызывается при повторном открытии страницы
        public bool IsViewLoaded { get; set; }
        public string GeoBoundsKey { get; set; }

        // был ли изменен геоположение на некорректного
        public bool IsLocationChanged { get; set; }

        public bool IsUserLocationAvailable
        {
            get
            {
                // A location counts only if the user allowed it and the coordinate is known and
                // has a real latitude.
                return IsLocationUsageAllowedByUser
                       && UserLocation != null
                       && !UserLocation.IsUnknown
                       && !Double.IsNaN(UserLocation.Latitude);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            IsLocationUsageAllowedByUser = _settings.CanUseLocation;
        }

        // The GPS is started only with the user's consent, and on every activation, because
        // OnDeactivate unsubscribes and stops it each time the page is left.
        protected override void OnActivate(System.Windows.Navigation.NavigationEventArgs navMode = null)
        {
            base.OnActivate(navMode);
            if (IsLocationUsageAllowedByUser)
            {
                _gpsNavigator.LocationChanged += UserLocationChanged;
                _gpsNavigator.Start();
            }
        }

        //привяжем view model к view и инициализируем свойства
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            _mapView = view as IMapView;
            //если в хранилише находлись координаты предыдущего положения карты, то достанем их
            if (TransientStorage.Contains(GeoBoundsKey))
            {
                // The setter also starts the reload timer, so restoring the bounds brings about a
                // new request.
                GeoBounds = TransientStorage.Get<LocationRect>(GeoBoundsKey);
            }
            // On a first load, or when the location filter changed, the map is centred on the
            // chosen place. Otherwise it goes back to the bounds restored from TransientStorage
            // just above. If nothing was stored, the default GeoBounds is used.
            if (!IsViewLoaded || IsLocationChanged)
            {
                MoveToUserSelectedLocation();
                IsViewLoaded = true;
            }
            // если карта была уже загружена, то поставим ее ровно там, где закрывали
            else
            {
                MapMode.SetView(GeoBounds, false);
            }
        }

        //при закрытии страницы выключим отслеживание сервиса геопозиционирования
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            _gpsNavigator.LocationChanged -= UserLocationChanged;
            _gpsNavigator.Stop();
        }

        // событие на смену местоположения пользователя
        private void UserLocationChanged(object sender, LocationChangedEventAgrs e)
        {
            UserLocation = new GeoCoordinate(e.NewPoint.Lat, e.NewPoint.Long);
        }

        //вызывается при регистрации перемещении карты
        private void GeoBoundsChanged()
        {
            // Stopping before starting resets the interval, so a run of bound changes gives one
            // request, not one per change.
            _timer.Stop();
            _timer.Start(); // перезапустим таймер интервала отправки запроса
        }

        //вызывается при регистрации перемещении карты или нажматии кнопки поиска.
        private async void GetDataFromServiceAsync()
        {
            // The timer is stopped first so that a pending tick doesn't start another request at
            // once; a pan while this one is waiting starts it again, and the older reply is then
            // dropped below. A manual Search call also cancels any pending tick this way.
            _timer.Stop();

            // создадим запрос на получение объявлений с фильтрами
            Filter.Query = SearchQuery;
            // The request works on a shallow copy, so clearing Location and Region below does not
            // change the Filter the page keeps. The visible rectangle takes the place of the city
            // or region.
            var adsRequestFiler = Filter.MakeShallowCopy(); // может вызываться во время перерисовки карты, поэтому следует формировать копию фильтра и не дернуть переменную Filter
            adsRequestFiler.Location = null;
            adsRequestFiler.Region = null;
            var adsRequestParameters = new AdsRequestParametersContainer()
            {
                Filter = adsRequestFiler,
                GeoBounds = new GeoRect
                    {
                        NortWest = new GeoPoint(TargetGeoBounds.Northwest.Latitude, TargetGeoBounds.Northwest.Longitude),
                        SouthEast = new GeoPoint(TargetGeoBounds.Southeast.Latitude, TargetGeoBounds.Southeast.Longitude)
                    },
                Limit = ADS_LIMIT
            };
            _lastAdsRequest = adsRequestParameters;
            AdsPage adsPage;

            // запросим список с сервера
            try
            {
                BusyIndicator.IsBusy = true;
                adsPage = await DorviraDataProvider.GetAds(adsRequestParameters, true);
            }
            catch (NotFoundException)
            {
                //если объявлений нет, то возвращается страница без объявлений с количеством = 0
                //так как нет метода для необходимого запроса (только список объявлений), будем делать эмуляцию
                adsPage = new AdsPage { Ads = new List<Ad>(), TotalCount = 0 };
            }
            finally
            {
                BusyIndicator.IsBusy = false;
            }

            // ответ на запрос, после которого уже отправлен новый, устарел: его объявления не показываем
            if (adsRequestParameters != _lastAdsRequest)
            {
                return;
            }

            // преобразуем полученные объявления в карта-дата модель и записываем в переменную, которую хранит View 
            var fetchedAds = adsPage.Ads
                .Where(x => x.Coordinates != null)
                .Select(x => AdController.CreateMapDataModel(x))
                .ToList();

            // оставим только те объявления, что входят в область геоположения
            // для решения бага кластериз. библиотеки, когда при нулевом зуме она показывает объекты, которые фактически находятся вне области видимости
            // позже эти объекты пропадают, если мы начинаем изменять масштаб
            var adsOnMap = Ads != null ? Ads.Where(ad => TargetGeoBounds.ContainsApprox(ad.GeoLocation, 0)).ToList() : new List<AdMapDataModel>();

            // Keeps ads still inside the target view first, then fills up with fetched ads that
            // are not already shown, up to 23 in total. Example: 15 ads still visible leaves room
            // for 8 new ones. If more than 23 are still visible, Take gets a negative count and
            // adds nothing. The cap is 23 even though the request asks for ADS_LIMIT (20).
            var restAds = fetchedAds.Except(adsOnMap, new AdMapDataModelComparer()).Take(23 - adsOnMap.Count);
            adsOnMap.AddRange(restAds);
            Ads = adsOnMap; // обновляем хранилие View с коллекцией объявлений
            AdsOnMapCount = Ads.Count;
            // TotalCount is read with .Value, so a page with no total throws here. The shown count
            // never drops below the number of pins on the map, even if the server reports fewer.
            AdsCount = Math.Max(adsPage.TotalCount.Value, AdsOnMapCount);
        }


        // перейти к списку объявлений с поиском по заданной области
        public void GoToList()
        {
            var filterTransientStorageKey = TransientStorage.Put(Filter);
            // The filter and category go through TransientStorage, and only their keys are passed
            // as navigation parameters.
            NavigationService.UriFor<AdsListPageViewModel>().WithParam(vm => vm.FilterTransientStorageKey, filterTransientStorageKey).WithParam(vm => vm.CategoryTransientStorageKey, TransientStorage.Put(Category)).Navigate();
        }

        // перейти к всем фильтрам
        public void GoToFilter()
        {
            var filterTransientStorageKey = TransientStorage.Put(Filter);
            NavigationService.UriFor<FilterPageViewModel>()
                .WithParam(vm => vm.FilterTransientStorageKey, filterTransientStorageKey)
                .WithParam(vm => vm.ContinuationPage, ContinuationPage.Map)
                .WithParam(vm => vm.GeoBoundsKey, TransientStorage.Put(TargetGeoBounds))
                .Navigate();

            Analytics.FilterButtonPressed();
        }

        public void Search()
        {
            if (_category == null)
            {
                NotifyOfPropertyChange(() => Title);    
            }
            
            // Clearing Ads first means the next request does not carry over pins from the previous
            // search. Every slot is filled from fresh results.
            Ads = new List<AdMapDataModel>();
            GetDataFromServiceAsync();
            CanSave = true;

            Analytics.SearchButtonPressed();
        }

        //перезагрузка Map с определенными параметриами - местоположением, метро или методом определения
        private void MoveToUserSelectedLocation()
        {
            if (Filter.Metro != null)
            {
                MoveToUserSelectedMetro();
                return;
            }
            MoveToUserSelectedCity();
        }

        // перезагрузка карты с центром по метро
        private async void MoveToUserSelectedMetro()
        {
            try
            {
                // If there is no city, or no metro coordinates, or any error occurs, the map falls
                // back to centring on the city.
                var selectedCity = GetUserSelectedCity();
                if (selectedCity == null)
                {
                    MoveToUserSelectedCity();
                    return;
                }
                var metroInfo = await DorviraDataProvider.GetMetroInfo(selectedCity.Id, Filter.Metro.Id);
                if (metroInfo != null && metroInfo.Coordinates != null)
                {
                    var metroInfoCoordinates = new GeoCoordinate(metroInfo.Coordinates.Lat, metroInfo.Coordinates.Long);
                    MapMode.SetView(metroInfoCoordinates, METRO_ZOOM, 10, 0, true);
                }
                else
                {
                    MoveToUserSelectedCity();
                }
            }
            catch (Exception)
            {
                MoveToUserSelectedCity();
            }
        }

        // перезагрузка карты с центром по городу
        private async void MoveToUserSelectedCity()
        {
            var selectedCity = GetUserSelectedCity();
            // selectedCity is dereferenced without a check. This method relies on
            // GetUserSelectedCity returning a value.
            var isAllRussia = selectedCity.Equals(LocationController.AllRussia);
            bool cityHasRegions = selectedCity.HasChildren;

            if (!isAllRussia)
            {
                try
                {
                    var city = await DorviraDataProvider.GetLocationInfo(selectedCity.Id);
                    if (city.Coordinates != null)
                    {
                        var cityCoordinate = new GeoCoordinate(city.Coordinates.Lat, city.Coordinates.Long);
                        // Cities with child regions are shown at region zoom so that the whole
                        // area fits.
                        MapMode.SetView(cityCoordinate, (cityHasRegions ? REGION_ZOOM : CITY_ZOOM), ALL_RUSSIA_ZOOM, 0, true);
                        return;
                    }
                }
                catch (NotFoundException) {}
            }

            //если был установлен город "Вся Россия" или не получилось получить координаты по городу
            if (!IsLocationUsageAllowedByUser)
            {
                MoveToRussiaCenter();
            }
            else if (UserLocation != null)
            {
                MapMode.SetView(UserLocation, ALL_RUSSIA_ZOOM, 0, 0, true);
            }
            else
            {
                // No fix is available yet, so the map waits for the first GPS update. The handler
                // then unsubscribes itself, so the map is centred only once.
                _gpsNavigator.LocationChanged += GpsNavigatorOnLocationChanged;
            }
        }

        // возвращает выбранный пользователем город
        private CityOrRegion GetUserSelectedCity()
        {
            if (Filter == null)
            {
                return _locationController.GetUserSelectedCity();
            }
            // The filter's location wins over its region, and the region wins over the
            // controller's stored city.
            return Filter.Location ?? Filter.Region ?? _locationController.GetUserSelectedCity();
        }

        // сдвинуть карту в центр России
        private void MoveToRussiaCenter()
        {
            var russiaCoordeinates = new GeoCoordinate(LocationController.RussiaCenter.Coordinates.Lat, LocationController.RussiaCenter.Coordinates.Long);
            MapMode.SetView(russiaCoordeinates, ALL_RUSSIA_ZOOM, 0, 0, true);
        }

        // событие для определения местоположения на старте приложения, отправим запрос и после получения выгрузим события
        // перезагружаем карту после того, как получили данные о местоположении
        private void GpsNavigatorOnLocationChanged(object sender, LocationChangedEventAgrs e)
        {
            // Unsubscribing first makes this a one-shot handler, so later GPS updates do not move
            // the map away from where the user panned it.
            _gpsNavigator.LocationChanged -= GpsNavigatorOnLocationChanged;
            var coordinate = new GeoCoordinate(e.NewPoint.Lat, e.NewPoint.Long);
            MapMode.SetView(coordinate, CITY_ZOOM, 15, 0, true);
        }
    }
}
