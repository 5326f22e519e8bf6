/*
 * After each load, watches the root frame for one navigation. If that navigation opens a new page,
 * it stops ImageHub; other navigation modes leave ImageHub running.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Dorvira.App.Interaction;
using Dorvira.App.Views.Controls;
using Dorvira.DomainEntities;
using Caliburn.Micro;
using Microsoft.Phone.Controls;

namespace Dorvira.App.Views.Pages.AdDetails
{
    public partial class AdInfoView : UserControl
    {
        private PhoneApplicationFrame _frame;

        public AdInfoView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // The root visual must be a PhoneApplicationFrame, or this cast throws.
            _frame = (PhoneApplicationFrame)Application.Current.RootVisual;
            _frame.Navigated += FrameOnNavigated;
        }

        private void FrameOnNavigated(object sender, NavigationEventArgs navigationEventArgs)
        {
            // Unsubscribing first means the handler reacts to just one navigation per Loaded.
            _frame.Navigated -= FrameOnNavigated;
            if (navigationEventArgs.NavigationMode == NavigationMode.New)
            {
                ImageHub.Stop();
            }
        }
    }
}
