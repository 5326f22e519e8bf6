/*
 * Code-behind for the main panorama page. Once loaded, it builds the application bar: two buttons
 * go to search and reload data, and two menu items go to settings and about on the view model. A
 * tap on the handled element asks the view model to open the city selector.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using Dorvira.App.Controls;
using Dorvira.App.Controls.AppBarBind;
using Dorvira.App.Views.Controls;
using Dorvira.AppServices.ViewModels.Pages.MainPanorama;
using Microsoft.Phone.Controls;

namespace Dorvira.App.Views.Pages.MainPanorama
{
    [ExcludeFromCodeCoverage]
    public partial class MainPanorama
    {
        /// <summary>
        /// Casts DataContext to the view model, so any other DataContext type makes this throw.
        /// </summary>
        private MainPanoramaViewModel ViewModel
        {
            get { return (MainPanoramaViewModel) DataContext; }
        }

        public MainPanorama()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            SetupAppBar();
        }

        private void SetupAppBar()
        {
            // The buttons are bound with First and Second and the menu items with MenuItem, and
            // each lambda receives the bar item and the view model.
            AppBar.Setup<MainPanoramaViewModel>(this)
                  .First((b, vm) => vm.GoToSearch())
                  .Second((b, vm) => vm.ReloadData())
                  .MenuItem((b, vm) => vm.GoToSettings())
                  .MenuItem((b, vm) => vm.GoToAbout());
        }

        private void UIElement_OnTap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Tap handling is left entirely to the view model.
            ViewModel.GoCitySelector();
        }
    }
}
