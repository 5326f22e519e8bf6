// Stand-in for Silverlight's System.Windows.Navigation.NavigatingCancelEventHandler (Windows Phone).
namespace System.Windows.Navigation
{
    public delegate void NavigatingCancelEventHandler(object sender, NavigatingCancelEventArgs e);
}
