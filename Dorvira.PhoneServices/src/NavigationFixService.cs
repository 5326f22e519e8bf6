using System;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace Dorvira.PhoneServices
{
    /// <summary>
    /// Keeps back navigation safe: SafeGoBack never throws, waits for a navigation under way, and
    /// opens the main page when there is nothing to go back to (a page opened from a tile).
    /// </summary>
    public class NavigationFixService
    {
        private const string StateKey = "NavigationFixService.Source";
        private static readonly Uri MainPageUri = new Uri("/Views/Pages/MainPanorama/MainPanorama.xaml", UriKind.Relative);

        private readonly PhoneApplicationFrame _frame;
        private bool _subscribed;
        private bool _isNavigating;
        private bool _goBackPending;

        public NavigationFixService(PhoneApplicationFrame rootFrame)
        {
            _frame = rootFrame;
        }

        public void Initialize()
        {
            if (_subscribed)
                return;

            _subscribed = true;
            _frame.Navigating += (sender, e) => _isNavigating = true;
            _frame.Navigated += OnNavigated;
        }

        /// <summary>
        /// Forgets a navigation cut off by the suspension, and reopens the saved page when the
        /// frame comes back empty.
        /// </summary>
        public void TryFixNavigation()
        {
            Initialize();
            _isNavigating = false;

            object source;
            if (_frame.CurrentSource == null && PhoneApplicationService.Current.State.TryGetValue(StateKey, out source)
                && source != null)
            {
                Navigate(() => _frame.Navigate((Uri) source));
            }
        }

        public void SaveState()
        {
            PhoneApplicationService.Current.State[StateKey] = _frame.CurrentSource;
        }

        public void SafeGoBack()
        {
            if (_isNavigating)
            {
                _goBackPending = true;
                return;
            }

            Navigate(() =>
            {
                if (_frame.CanGoBack)
                    _frame.GoBack();
                else
                    _frame.Navigate(MainPageUri);
            });
        }

        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            _isNavigating = false;
            if (_goBackPending)
            {
                _goBackPending = false;
                _frame.Dispatcher.BeginInvoke(SafeGoBack);
            }
        }

        private static void Navigate(Action navigation)
        {
            try
            {
                navigation();
            }
            catch (InvalidOperationException)
            {
                // The frame refuses to navigate now (it is already navigating): nothing is done.
            }
        }
    }
}
