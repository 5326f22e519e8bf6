/*
 * Runs the location setup flow. Initialization asks whether location may be used. Accepting
 * records the permission and runs detection, which then offers the detected city for confirmation
 * or shows an error prompt. Declining, or rejecting the detected city, opens a city selector.
 * Dialog outcomes end in SetLocation, which stores the choice, marks the location as set and
 * navigates to the main panorama. A dialog closed with no button chosen, or a selector closed with
 * nothing picked, falls back to a whole-country location with null city and region.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Dorvira.AppServices.Controllers;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Dorvira.DomainEntities;
using Dorvira.Localization;
using Caliburn.Micro;
using Telerik.Windows.Controls;

namespace Dorvira.AppServices.ViewModels.Pages
{
    public class LocationDetectionPageViewModel : Screen
    {
        private readonly ISettings _settings;
        private readonly CityDetectionDataModel _detectionDataModel;
        private readonly INavigationService _navigationService;
        private readonly ILocationController _locationController;
        private readonly CityInfoDataModelFactory _cityInfoDataModelFactory;
        private bool _isBusy;
        private bool _citySelectorIsOpen;
        private CityInfoDataModel _cityInfoDataModel;
        /// <summary>
        /// Written by DetectLocation and read by CityMessageCloseHandler when the user confirms the
        /// detected place.
        /// </summary>
        private CityRegionPair _detectedLocation;

        public LocationDetectionPageViewModel(ISettings settings, CityDetectionDataModel detectionDataModel, INavigationService navigationService, ILocationController locationController, CityInfoDataModelFactory cityInfoDataModelFactory)
        {
            _settings = settings;
            _detectionDataModel = detectionDataModel;
            _navigationService = navigationService;
            _locationController = locationController;
            _cityInfoDataModelFactory = cityInfoDataModelFactory;
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                NotifyOfPropertyChange("IsBusy");
            }
        }

        public CityInfoDataModel CityInfoDataModel
        {
            get { return _cityInfoDataModel; }

            set
            {
                _cityInfoDataModel = value;
                NotifyOfPropertyChange(() => CityInfoDataModel);
            }
        }

        public bool CitySelectorIsOpen
        {
            get { return _citySelectorIsOpen; }
            set
            {
                _citySelectorIsOpen = value;
                NotifyOfPropertyChange(() => CitySelectorIsOpen);
                // Only closing (false) triggers the fallback check; opening does not.
                if (!_citySelectorIsOpen)
                    OnCitySelectorClose();
            }
        }

        private void OnCitySelectorClose()
        {
            // A city picked in the selector has already set IsLocationSet through SetLocation, so
            // closing afterwards does nothing more.
            if (!_settings.IsLocationSet)
                SetAllCountryLocation();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // OnInitialize runs once per view model, so this prompt opens on the first activation
            // only.
            CanUseGpsShowMessageBox();
        }

        private void CanUseGpsShowMessageBox()
        {
            Action<MessageBoxClosedEventArgs> closed = CanUseGpsClosedHandler;
            RadMessageBox.Show(new object[] { UIStrings.LocationDetectionPage_Accept, UIStrings.LocationDetectionPage_Decline }, UIStrings.LocationDetectionPage_LocationTitle, UIStrings.LocationDetectionPage_Message, null, false, false, HorizontalAlignment.Stretch, VerticalAlignment.Top, closed);
        }

        private void ShowMessageWithLocation(CityRegionPair location)
        {
            Action<MessageBoxClosedEventArgs> closed = CityMessageCloseHandler;
            // The text names the most detailed available name built from the detected region and
            // city.
            RadMessageBox.Show(new object[] { UIStrings.LocationDetectionPage_Yes, UIStrings.LocationDetectionPage_No }, UIStrings.LocationDetectionPage_LocationTitle, UIStrings.LocationDetectionPage_CityMessage(_locationController.GetMostDetailedName(location.Region, location.City)), null, false, false, HorizontalAlignment.Stretch, VerticalAlignment.Top, closed);
        }

        private void LocationDetectionErrorMessage()
        {
            Action<MessageBoxClosedEventArgs> closed = GpsErrorMessageClosedHandler;
            RadMessageBox.Show(new object[] { UIStrings.LocationDetectionPage_Yes, UIStrings.LocationDetectionPage_No }, UIStrings.LocationDetectionPage_LocationTitle, UIStrings.LocationDetectionPage_GpsErrorMessage, null, false, false, HorizontalAlignment.Stretch, VerticalAlignment.Top, closed);
        }

        private void CityMessageCloseHandler(MessageBoxClosedEventArgs obj)
        {
            // ButtonIndex -1 means no button was chosen; this gives the whole-country location
            // instead of opening the selector.
            if (obj.ButtonIndex == -1)
            {
                SetAllCountryLocation();
                return;
            }
            // OK accepts the detected place; any other result opens the selector so the user can
            // choose by hand.
            if (obj.Result == DialogResult.OK)
                SetLocation(_detectedLocation.City, _detectedLocation.Region);
            else
                ShowCitiesList();
        }

        private void CanUseGpsClosedHandler(MessageBoxClosedEventArgs messageBoxClosedEventArgs)
        {
            if (messageBoxClosedEventArgs.ButtonIndex == -1)
            {
                SetAllCountryLocation();
                return;
            }

            if (messageBoxClosedEventArgs.Result == DialogResult.OK)
            {
                // Permission is saved before detection starts, so it stays set even if detection
                // fails.
                _settings.CanUseLocation = true;
                DetectLocation();
            }
            else
                ShowCitiesList();
        }

        private void SetAllCountryLocation()
        {
            SetLocation(null, null);
        }

        private void GpsErrorMessageClosedHandler(MessageBoxClosedEventArgs messageBoxClosedEventArgs)
        {
            // There is no ButtonIndex check here: any result other than OK sets the whole-country
            // location.
            if (messageBoxClosedEventArgs.Result == DialogResult.OK)
                ShowCitiesList();
            else
                SetAllCountryLocation();
        }

        private void ShowCitiesList()
        {
            // A new model is created each time the selector opens, so no earlier selection carries
            // over.
            CityInfoDataModel = _cityInfoDataModelFactory.Create(true, true, false, null);
            CityInfoDataModel.PropertyChanged += CityInfoDataModelOnPropertyChanged;
            CitySelectorIsOpen = true;
        }

        private void CityInfoDataModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != "SelectedCity")
                return;

            // Unsubscribing first means later SelectedCity changes cannot set the location or
            // navigate a second time.
            CityInfoDataModel.PropertyChanged -= CityInfoDataModelOnPropertyChanged;

            // A null selection casts to null, so a missing region is passed on as null.
            SetLocation((CityOrRegion)CityInfoDataModel.SelectedCity, (CityOrRegion)CityInfoDataModel.SelectedRegion);
        }

        private void SetLocation(CityOrRegion city, CityOrRegion region = null)
        {
            _locationController.SetLocation(city, region);
            // Set before navigating; OnCitySelectorClose reads this flag to skip its fallback.
            _settings.IsLocationSet = true;
            _navigationService.UriFor<MainPanoramaViewModel>().Navigate();
        }

        private async void DetectLocation()
        {
            IsBusy = true;

            try
            {
                _detectedLocation = await _detectionDataModel.Detect();
                // A null result counts as failed detection and leads to the error prompt, which
                // offers the city list.
                if (_detectedLocation != null)
                    Deployment.Current.Dispatcher.BeginInvoke(() => ShowMessageWithLocation(_detectedLocation));
                else
                    Deployment.Current.Dispatcher.BeginInvoke(LocationDetectionErrorMessage);
            }
            finally
            {
                // Clears the busy flag without waiting for the queued dialog; a throwing Detect
                // clears it too, and its exception goes on to the app's handler.
                IsBusy = false;
            }
        }
    }
}
