// Stand-in for Silverlight's System.Windows.Application (Windows Phone). The phone puts its theme
// resources into Resources; the stand-in phone runs the dark theme. An exception escaping work on the UI
// dispatcher is raised as UnhandledException; one no handler marks handled ends the app.
namespace System.Windows
{
    public class Application
    {
        private static Application _current;

        public Application()
        {
            Resources = new ResourceDictionary();
            Resources["PhoneLightThemeVisibility"] = Visibility.Collapsed;
            Resources["PhoneDarkThemeVisibility"] = Visibility.Visible;
            _current = this;
        }

        /// <summary>
        /// The running application; one is created on first use when the host made none.
        /// </summary>
        public static Application Current
        {
            get { return _current ?? new Application(); }
        }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public ResourceDictionary Resources { get; private set; }

        public UIElement RootVisual { get; set; }

        /// <summary>
        /// Raises UnhandledException; true when a handler marked the exception handled.
        /// </summary>
        internal bool OnUnhandledException(Exception exception)
        {
            var args = new ApplicationUnhandledExceptionEventArgs(exception, false);
            if (UnhandledException != null)
            {
                UnhandledException(this, args);
            }
            return args.Handled;
        }
    }
}
