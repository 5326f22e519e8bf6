/*
 * Shows a single ad on a map and, when permitted, the user's own position. When the view loads,
 * LoadDataAsync fetches the ad's details by AdId, sets PoiLocation from its coordinates and
 * centres MapMode there at zoom 17. While the page is active and settings allow location, GPS
 * updates flow through UserLocationChanged into UserLocation. AdId and MapMode must be set before
 * the view loads, because LoadDataAsync reads both. The bindable properties raise change
 * notifications for the view.
 */
using System;
using System.Device.Location;
using System.Windows;
using Dorvira.DomainLogic;
using Dorvira.PhoneServices;
using Caliburn.Micro;
using Microsoft.Phone.Controls.Maps.Core;


namespace Dorvira.AppServices.ViewModels.Pages.Map
{
    public class SingleAdMapPageViewModel : Screen
    {
        /// <summary>
        /// Zoom used when centring the map on the ad.
        /// </summary>
        private const int CityZoomLevel = 17;

        private readonly IGpsNavigator _gpsNavigator;
        private readonly ISettings _settings;
        private readonly IDorviraDataProvider _dataProvider;
        private readonly IGlobalBusyIndicatorManager _busyIndicator;

        private bool _isLocationAvailable;
        private GeoCoordinate _userLocation;
        private double _zoomLevel;

        private GeoCoordinate _poiLocation;
        private bool _isLocationDetected;

        public SingleAdMapPageViewModel(IGpsNavigator gpsNavigator, ISettings settings, IDorviraDataProvider dataProvider, IGlobalBusyIndicatorManager busyIndicator)
        {
            _gpsNavigator = gpsNavigator;
            _settings = settings;
            _dataProvider = dataProvider;
            _busyIndicator = busyIndicator;
        }

        public string AdId { get; set; }

        public bool IsLocationDetected
        {
            get { return _isLocationDetected; }
            set
            {
                // Unlike the other setters, this one notifies only when the value actually
                // changes.
                if (value != _isLocationDetected)
                {
                    _isLocationDetected = value;
                    NotifyOfPropertyChange("IsLocationDetected");
                }
            }
        }

        public double ZoomLevel
        {
            get { return _zoomLevel; }
            set
            {
                _zoomLevel = value;
                NotifyOfPropertyChange("ZoomLevel");
            }
        }

        /// <summary>
        /// Set from outside; if it is still null when LoadDataAsync runs, SetView throws and the
        /// error dialog is shown.
        /// </summary>
        public MapMode MapMode { get; set; }

        public bool IsLocationAvailable
        {
            get { return _isLocationAvailable; }
            set
            {
                _isLocationAvailable = value;
                NotifyOfPropertyChange("IsLocationAvailable");
            }
        }

        public GeoCoordinate UserLocation
        {
            get { return _userLocation; }
            set
            {
                _userLocation = value;
                NotifyOfPropertyChange("UserLocation");
            }
        }

        public GeoCoordinate PoiLocation
        {
            get { return _poiLocation; }
            set
            {
                _poiLocation = value;
                NotifyOfPropertyChange("PoiLocation");
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Not awaited, so IsLocationAvailable is set before the ad details arrive.
            LoadDataAsync();

            IsLocationAvailable = _settings.CanUseLocation;
        }

        /// <summary>
        /// GPS is subscribed here, on each activation, only when the settings allow location.
        /// OnDeactivate unsubscribes and stops the GPS every time.
        /// </summary>
        protected override void OnActivate(System.Windows.Navigation.NavigationEventArgs navMode = null)
        {
            base.OnActivate(navMode);

            if (_settings.CanUseLocation)
            {
                _gpsNavigator.LocationChanged += UserLocationChanged;
                _gpsNavigator.Start();                
            }
        }

        /// <summary>
        /// The global busy indicator is on for the fetch and turned off in finally; any failure,
        /// including a missing MapMode or missing coordinates, ends in a Russian error dialog.
        /// </summary>
        private async void LoadDataAsync()
        {
            try
            {
                _busyIndicator.IsBusy = true;

                var details = await _dataProvider.GetAdDetails(AdId, true);

                PoiLocation = new GeoCoordinate(details.Coordinates.Lat, details.Coordinates.Long);
                // PoiLocation is set before SetView, so the ad pin and the map centre use the same
                // point.
                MapMode.SetView(PoiLocation, CityZoomLevel, 0.0, 0.0, false);
            }
            catch (Exception)
            {
                MessageBox.Show("Во время получения положения координат объявления произошла ошибка","Ошибка",MessageBoxButton.OK);                
            }
            finally
            {
                _busyIndicator.IsBusy = false;
            }
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // Unsubscribes and stops GPS on every deactivation, including when OnActivate skipped
            // subscribing.
            _gpsNavigator.LocationChanged -= UserLocationChanged;
            _gpsNavigator.Stop();
        }

        private void UserLocationChanged(object sender, LocationChangedEventAgrs e)
        {
            UserLocation = new GeoCoordinate(e.NewPoint.Lat, e.NewPoint.Long);
            // Nothing in this class sets IsLocationDetected back to false once the first fix
            // arrives.
            IsLocationDetected = true;
        }
    }
}
