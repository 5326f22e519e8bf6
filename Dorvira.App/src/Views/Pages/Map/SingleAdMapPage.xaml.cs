/*
 * Shows one ad's point of interest on a map and gives the view model the map's mode object once
 * the page has loaded. The image used as a location button shows its pressed picture while it is
 * held. When it is pressed, the map frames both the user and the point of interest, or centres on
 * the user when that point is null or unknown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dorvira.AppServices.ViewModels.Pages.Map;
using Dorvira.DomainLogic;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Controls.Maps;
using System;
using System.Windows.Media.Imaging;

namespace Dorvira.App.Views.Pages.Map
{
    public partial class SingleAdMapPage : PhoneApplicationPage
    {
        public SingleAdMapPage()
        {
            InitializeComponent();

            Loaded += PageLoaded;
        }

        private void PageLoaded(object sender, RoutedEventArgs e)
        {
            ViewModel.MapMode = Map.Mode;
        }

        public SingleAdMapPageViewModel ViewModel
        {
            get { return (SingleAdMapPageViewModel) DataContext; }
        }

        private void WhereIOnManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            Image img = (Image)sender;
            img.Source = new BitmapImage(new Uri("/Resources/Images/WhereIButtonPressed.png", UriKind.Relative));

            // When both points are known, the view fits a rectangle that holds the user and the
            // point of interest; if not, the map centres on the user at the view model's zoom
            // level.
            if (ViewModel.PoiLocation != null
                && !ViewModel.PoiLocation.IsUnknown)
            {
                Map.SetView(LocationRect.CreateLocationRect(new[] { ViewModel.UserLocation, ViewModel.PoiLocation }));
                return;
            }

            Map.SetView(ViewModel.UserLocation, ViewModel.ZoomLevel);
        }

        private void WhereIOnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            Image img = (Image)sender;
            // On release the button goes back to its normal picture.
            img.Source = new BitmapImage(new Uri("/Resources/Images/WhereIButton.png", UriKind.Relative));
        }
    }
}
