// Stand-in for Silverlight's System.Windows.Navigation.NavigatedEventHandler (Windows Phone).
namespace System.Windows.Navigation
{
    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);
}
