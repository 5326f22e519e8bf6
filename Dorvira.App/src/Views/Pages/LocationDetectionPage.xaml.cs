/*
 * Code-behind for the location page. While the page is shown it makes the app-wide
 * PhoneBackgroundBrush transparent, and it restores the brush's original colour when the city
 * selector opens or the page is left. When a region is picked in the city selector, the view model
 * loads that region's cities. Changes to CitySelectorIsOpen switch both the brush and the system
 * tray foreground colour.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using System.Windows.Navigation;
using Dorvira.App.Controls.Selectors;
using Dorvira.AppServices.ViewModels.Pages;
using Caliburn.Micro;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Dorvira.App.Views.Pages
{
	[ExcludeFromCodeCoverage]
	public partial class LocationDetectionPage : PhoneApplicationPage
	{
		/// <summary>
		/// This brush is a shared application resource, so changing its Color affects every element
		/// that uses it, not just this page.
		/// </summary>
		private readonly SolidColorBrush _phoneBackgroundBrush;
		/// <summary>
		/// Holds the theme colour captured before the brush is first made transparent;
		/// RestorePhoneBackgroundBrush writes it back.
		/// </summary>
		private readonly Color _phoneBackgroundColor;

		public LocationDetectionPage()
		{
			InitializeComponent();
			
			// The cast throws if the resource is not a SolidColorBrush.
			_phoneBackgroundBrush = (SolidColorBrush) Application.Current.Resources["PhoneBackgroundBrush"];
			_phoneBackgroundColor = _phoneBackgroundBrush.Color;
			_phoneBackgroundBrush.Color = Colors.Transparent;
			
            CitySelector.RegionSelected += CitySelectorOnRegionSelected;
            
		    Loaded += OnLoaded;
		}

		private LocationDetectionPageViewModel ViewModel
		{
			get { return (LocationDetectionPageViewModel) DataContext; }
		}

		private async void CitySelectorOnRegionSelected(string regionId)
        {
            // Takes the region id passed by the selector's event and waits for the view model's
            // city data model to finish loading that region.
            await ViewModel.CityInfoDataModel.LoadCitiesAsync(regionId);
        }

        void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Subscribed on Loaded because DataContext is only read here, not in the constructor.
            // Removed first, since Loaded fires again each time the page comes back.
            ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
		    // CitySelectorIsOpen is the only property change this handler reacts to.
		    if (propertyChangedEventArgs.PropertyName != "CitySelectorIsOpen")
                return;

		    if (ViewModel.CitySelectorIsOpen)
		    {
                // An open selector gets the real theme background and black tray text.
                RestorePhoneBackgroundBrush();
                SystemTray.ForegroundColor = Colors.Black;
            }
            else
            {
                // When the selector closes, the brush turns transparent again and the tray text
                // turns light.
                _phoneBackgroundBrush.Color = Colors.Transparent;
                SystemTray.ForegroundColor = Color.FromArgb(255, 255, 255, 254);
            }
		}

        /// <summary>
        /// Coming back makes the shared brush transparent again, unless the open selector needs the
        /// theme background.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            if (!CitySelector.IsOpen)
                _phoneBackgroundBrush.Color = Colors.Transparent;
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);

            // Leaving the page restores the shared brush, so other pages draw with the theme
            // colour.
            RestorePhoneBackgroundBrush();
        }

        private void RestorePhoneBackgroundBrush()
        {
            _phoneBackgroundBrush.Color = _phoneBackgroundColor;
        }
	}
}
