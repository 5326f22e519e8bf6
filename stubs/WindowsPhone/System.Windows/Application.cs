// Stand-in for Silverlight's System.Windows.Application (Windows Phone). The phone puts its theme
// resources into Resources; the stand-in phone runs the dark theme.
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

        public ResourceDictionary Resources { get; private set; }

        public UIElement RootVisual { get; set; }
    }
}
