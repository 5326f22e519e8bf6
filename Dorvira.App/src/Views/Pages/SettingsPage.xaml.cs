/*
 * Binds the view model's OpenCitySlector to a page dependency property. When that value turns
 * true, the city selector opens and the content and title panels collapse. Closing the selector
 * navigates back only while OpenCitySlector is still true, using NavigationFixService from the
 * Caliburn.Micro IoC container.
 */
using System.Windows;
using Dorvira.App.Views.Controls;
using Dorvira.AppServices.ViewModels.Pages;
using Dorvira.PhoneServices;
using Caliburn.Micro;

namespace Dorvira.App.Views.Pages
{
    public partial class SettingsPage : ApplicationPageBase
    {

        public static readonly DependencyProperty OpenCitySelectorProperty =
            DependencyProperty.Register("OpenCitySelector", typeof (bool), typeof (SettingsPage),
                                        new PropertyMetadata(false, PropertyChangedCallback));

        private static void PropertyChangedCallback(DependencyObject dependencyObject,
                                                    DependencyPropertyChangedEventArgs
                                                        dependencyPropertyChangedEventArgs)
        {

            // Only a change to true does anything. Changing to false leaves the selector open and
            // the panels collapsed.
            if (!(bool)dependencyPropertyChangedEventArgs.NewValue)
                return;
            var settingsPage = (SettingsPage)dependencyObject;

            settingsPage.CitySelector.CitySelector.IsOpen = true;
            settingsPage.ContentPanel.Visibility = Visibility.Collapsed;
            settingsPage.TitlePanel.Visibility = Visibility.Collapsed;
        }


        private void GoBack()
        {
            if (ViewModel.OpenCitySlector)
                IoC.Get<NavigationFixService>().SafeGoBack();
        }

        private SettingsPageViewModel ViewModel
        {
            get { return (SettingsPageViewModel)DataContext; }
        }

        public SettingsPage()
        {
            InitializeComponent();
            // The path binding has no Source, so it resolves against the page's DataContext, and
            // the view model's property drives OpenCitySelectorProperty.
            var binding = new System.Windows.Data.Binding("OpenCitySlector"); 
            SetBinding(OpenCitySelectorProperty, binding);
            CitySelector.CitySelector.Closed += (s, args) => GoBack();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
        }
    }
}
