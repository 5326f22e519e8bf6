// Stand-in for Silverlight's System.Windows.Navigation.NavigationEventArgs (Windows Phone).
namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Uri uri, NavigationMode navigationMode = NavigationMode.New, object content = null)
        {
            Uri = uri;
            NavigationMode = navigationMode;
            Content = content;
        }

        public Uri Uri { get; private set; }

        public NavigationMode NavigationMode { get; private set; }

        public object Content { get; private set; }
    }
}
