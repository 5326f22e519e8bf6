// Stand-in for Silverlight's System.Windows.Navigation.NavigatingCancelEventArgs (Windows Phone).
using System.ComponentModel;

namespace System.Windows.Navigation
{
    public class NavigatingCancelEventArgs : CancelEventArgs
    {
        public NavigatingCancelEventArgs(Uri uri, NavigationMode navigationMode)
        {
            Uri = uri;
            NavigationMode = navigationMode;
        }

        public Uri Uri { get; private set; }

        public NavigationMode NavigationMode { get; private set; }
    }
}
