/*
 * Builds the ad-details page's application bar only after the view model reports IsLoaded.
 * OnLoaded sets the bar up right away when the view model is already loaded; otherwise it listens
 * to PropertyChanged until IsLoaded turns true. SetupAppBar binds the icon buttons and menu items
 * to view-model actions and their enable conditions. It adds and binds a map button only when
 * AllowMap is set, and it swaps the favorites button's icon and text to follow InFavorites.
 */
using System;
using System.Windows;
using Dorvira.App.Controls;
using Dorvira.App.Controls.AppBarBind;
using Dorvira.App.Views.Controls;
using Dorvira.AppServices.ViewModels.Pages.AdDetails;
using Caliburn.Micro;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Dorvira.App.Views.Pages.AdDetails
{
    public partial class AdDetailsPivot : ApplicationPageBase
    {
        private IFluentAppBar<AdDetailsPivotViewModel> _fluentAppBar;

        public AdDetailsPivot()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private AdDetailsPivotViewModel ViewModel
        {
            // Read from DataContext on each access. A DataContext of another type makes the cast
            // throw; a null DataContext makes OnLoaded throw when it reads IsLoaded.
            get { return (AdDetailsPivotViewModel)DataContext; }
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            if (ViewModel.IsLoaded)
            {
                SetupAppBar();
                return;
            }
            // If Loaded fires again before loading ends, another handler is added; the guard in
            // SetupAppBar keeps the bar from being built twice.
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
        }

        private void ViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName != "IsLoaded") return;
            if (ViewModel.IsLoaded)
            {
                SetupAppBar();
            }
        }

        private void SetupAppBar()
        {
            // Both Loaded and the IsLoaded change lead here, so the first call to finish setup
            // wins and later calls return.
            if (_fluentAppBar != null) return;

            if (ViewModel.AllowMap)
            {
                // The map button is added to the bar itself before Setup runs, and the same
                // AllowMap check below binds it through Fourth.
                ApplicationBar.Buttons.Add(new ApplicationBarIconButton(new Uri("/Resources/Icons/Map.png", UriKind.RelativeOrAbsolute))
                {
                    Text = "карта"
                });
            }

            _fluentAppBar = AppBar.Setup<AdDetailsPivotViewModel>(this)
                .First((b, vm) => vm.AddToFavorites(), vm => vm.InFavorites, (b, vm) => FavoritesButtonChange(vm, b))
                .Second((b, vm) => vm.DialNumber(), vm => vm.CanDialNumber)
                .Third((b, vm) => vm.SendMessage(), vm => vm.CanSendMessage)

                .MenuItem((b, vm) => vm.Share())
                .MenuItem((b, vm) => vm.PinToStart(), vm => vm.CanPinToStart);

            if (ViewModel.AllowMap)
            {
                _fluentAppBar.Fourth((b, vm) => vm.ShowOnMap(), vm => vm.CanShowOnMap);
            }
        }

        /// <summary>
        /// Picks the remove icon and label while the ad is in favorites, and the add icon and label
        /// otherwise.
        /// </summary>
        private static void FavoritesButtonChange(AdDetailsPivotViewModel vm, IApplicationBarIconButton b)
        {
            if (vm.InFavorites)
            {
                b.IconUri = new Uri("/Resources/Icons/RemoveFromFavorites.png", UriKind.Relative);
                b.Text = "убрать из избранного";
            }
            else
            {
                b.IconUri = new Uri("/Resources/Icons/AddToFavorites.png", UriKind.Relative);
                b.Text = "добавить в избранное";
            }
        }
    }
}
