/*
 * Shows ads as pushpins on a map and relays map and app-bar actions to the page's view model. When
 * each pan or zoom ends, the map's target rectangle is written to the view model's GeoBounds. The
 * view model then raises a change for Ads, and DrawPushpins updates the one map layer to match
 * that list. The _openedPushpin field is shared by the pin and map tap handlers so that only one
 * pin stays open. A new search clears the layer before the view model searches, so the next Ads
 * list is drawn from empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Dorvira.App.Controls;
using Dorvira.App.Controls.AppBarBind;
using Dorvira.App.Views.Controls;
using Dorvira.App.Views.Controls.Pushpins;
using Dorvira.AppServices;
using Dorvira.AppServices.DataModels;
using Dorvira.AppServices.ViewModels.Pages.Map;
using Dorvira.Core;
using Dorvira.DomainLogic;
using Caliburn.Micro;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Maps;
using Microsoft.Phone.Shell;

namespace Dorvira.App.Views.Pages.Map
{
    public partial class AdsMapPage : PhoneApplicationPage, IMapView
    {
        /// <summary>
        /// The one layer that holds every ad pin; DrawPushpins and CleanMap only change this layer,
        /// not the map's other children.
        /// </summary>
        private readonly MapLayer _mapLayer;
        /// <summary>
        /// The pin that was opened last, or null after a tap on the map.
        /// </summary>
        private TogglePushpinBase _openedPushpin;

        public AdsMapPage()
        {
            InitializeComponent();

            Loaded += OnLoaded;

            _mapLayer = new MapLayer();
            // The layer is added in the constructor, before OnLoaded can draw into it.
            Map.Children.Add(_mapLayer);

            Map.ViewChangeEnd +=MapOnViewChangeEnd;
            Map.Tap += MapOnTap;
            SearchBar.Search += (sender, args) =>
            {
                Search();
            };
        }

        public AdsMapPageViewModel ViewModel
        {
            get { return (AdsMapPageViewModel)DataContext; }
        }

        private void MapOnViewChangeEnd(object sender, MapEventArgs mapEventArgs)
        {
            // Hands the view model the area the map is settling on; this is the same rectangle
            // that TargetRectangle exposes.
            ViewModel.GeoBounds = Map.TargetBoundingRectangle;
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs routedEventArgs)
        {
            // Binds the four app-bar buttons to list, filter, search bar and save; Save follows
            // the view model's CanSave.
            AppBar.Setup<AdsMapPageViewModel>(this)
                .First((b, vm) => vm.GoToList())
                .Second((b, vm) => vm.GoToFilter())
                .Third((b, vm) => SearchBar.ToggleSearchBar(true))
                .Fourth((b, vm) => vm.Save(), vm => vm.CanSave);

            SetApplicationBarFilterButtonImage();
            // Draws any ads the view model already holds before listening for changes, so data
            // loaded before the page shows still gets pins.
            if(ViewModel.Ads != null)
                DrawPushpins(ViewModel.Ads);
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;

            // Gives the view model the map's mode object once the page has loaded.
            ViewModel.MapMode = Map.Mode;
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only a change of the Ads property redraws; every other property change is ignored.
            if(propertyChangedEventArgs.PropertyName != "Ads")
                return;
            DrawPushpins(ViewModel.Ads);
        }

        private void DrawPushpins(IList<AdMapDataModel> ads)
        {
            // Updates pins against the new list instead of rebuilding them: for example, with pins
            // for ads A and B and a new list of B and C, the pin for C is added, the pin for A is
            // removed and B's pin stays as it is. The set to remove is taken before any pin is
            // added, so new pins are never in it.
            var pinsToRemove = _mapLayer.Children.OfType<AdTogglePushpin>().Where(p => !ads.Contains((AdMapDataModel)p.Tag)).ToList();
            var currentAds = _mapLayer.Children.OfType<AdTogglePushpin>().Select(p => (AdMapDataModel) p.Tag).ToList();
            
            var adsToDraw = ads.Where(ad => !currentAds.Contains(ad)).ToList();
            foreach (var ad in adsToDraw)
            {
                var pin = new AdTogglePushpin(ad);
                pin.Toggled += OnPinToggled;
                pin.Selected += AdTogglePushpinOnSelected;
                _mapLayer.AddChild(pin, ad.GeoLocation, PositionOrigin.BottomLeft);
                // This replaces the origin passed to AddChild, so the pin's bottom-centre point
                // sits on the ad's location.
                MapLayer.SetPositionOrigin(pin, PositionOrigin.BottomCenter);
            }

            foreach (var pin in pinsToRemove)
            {
                // Handlers are detached before the pin leaves the layer, so a removed pin raises
                // nothing on this page.
                pin.Toggled -= OnPinToggled;
                pin.Selected -= AdTogglePushpinOnSelected;
                _mapLayer.Children.Remove(pin);
            }
        }

        private void AdTogglePushpinOnSelected(object sender, EventArgs<object> eventArgs)
        {
            // The selected pin's data is cast to AdDataModel and passed on to open that ad's
            // details.
            ViewModel.GoToDetails((AdDataModel)eventArgs.Data);
        }

        private void OnPinToggled(object sender, EventArgs<bool> e)
        {
            // Only an opening event matters: the pin that was open before is closed, so at most
            // one pin stays open. A closing event leaves the field unchanged.
            if (e.Data)
            {
                if (_openedPushpin != null)
                {
                    _openedPushpin.IsOpened = false;
                }
                _openedPushpin = (TogglePushpinBase)sender;
            }
        }

        private void BringPushpinIntoView(FrameworkElement openedPushpin)
        {
            var pinGeolocation = MapLayer.GetPosition(openedPushpin);
            var pixelPosition = Map.Mode.LocationToViewportPoint(pinGeolocation);

            var pointOfZoomInPoint = new System.Windows.Point(
                                pixelPosition.X + openedPushpin.ActualWidth,
                                pixelPosition.Y - openedPushpin.ActualHeight);
            var zoomInPoint = Map.Mode.ViewportPointToLocation(pointOfZoomInPoint);

            System.Device.Location.GeoCoordinate viewCenter;
            if (pinGeolocation.Longitude < zoomInPoint.Longitude)
            {
                viewCenter = new System.Device.Location.GeoCoordinate(
                    (pinGeolocation.Latitude + zoomInPoint.Latitude) / 2,
                    (pinGeolocation.Longitude + zoomInPoint.Longitude) / 2);
            }
            else
            {
                viewCenter = new System.Device.Location.GeoCoordinate(
                    (pinGeolocation.Latitude + zoomInPoint.Latitude) / 2,
                    (360 + pinGeolocation.Longitude + zoomInPoint.Longitude) / 2 % 360);
            }

            Map.Mode.SetView(
                viewCenter,
                Map.ZoomLevel, Map.Heading, Map.Pitch, true);
        }

        private void MapOnTap(object sender, System.Windows.Input.GestureEventArgs gestureEventArgs)
        {
            // A tap on the map itself closes the open pin and forgets it.
            if(_openedPushpin != null)
                _openedPushpin.IsOpened = false;
            _openedPushpin = null;
        }

        private void SetApplicationBarFilterButtonImage()
        {
            // Picks the second app-bar button, the one OnLoaded binds to GoToFilter, and shows the
            // inverted icon while a filter is set.
            bool isFilterSet = ViewModel.Filter.IsFilterSet();

            var button = (ApplicationBarIconButton) ApplicationBar.Buttons[1];

            button.IconUri = isFilterSet
                                 ? new Uri("/Resources/Icons/FilterInverted.png", UriKind.RelativeOrAbsolute)
                                 : new Uri("/Resources/Icons/Filter.png", UriKind.RelativeOrAbsolute);
        }

        private void Search()
        {
            // The layer is emptied first, so DrawPushpins finds no current pins and draws every ad
            // that the search returns.
            CleanMap();
            ViewModel.Search();
        }

        private void CleanMap()
        {
            _mapLayer.Children.Clear();
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // The search bar gets the event before the base page does, so it can act on it or set
            // Cancel first.
            SearchBar.OnBackKeyPress(e);
            base.OnBackKeyPress(e);
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // The autocomplete provider is built only on a new navigation, scoped to the view
            // model's category id, or to null when there is no category; returning to the page
            // keeps the provider it already has.
            if (e.NavigationMode == System.Windows.Navigation.NavigationMode.New)
            {
                string categoryId = null;
                if (ViewModel.Category != null)
                    categoryId = ViewModel.Category.Id;
                SearchBar.AutocompleteProvider = new AdsSearchProvider(IoC.Get<IDorviraDataProvider>(), categoryId).TelerikInstance;
            }
        }

        private void WhereIButton_OnTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Centres on the user's position at the current zoom, and only when the view model
            // reports that a location is available.
            if (ViewModel.IsUserLocationAvailable)
            {
                Map.SetView(ViewModel.UserLocation, Map.ZoomLevel);
            }
        }

        public LocationRect TargetRectangle
        {
            get { return Map.TargetBoundingRectangle; }
        }
    }
}
