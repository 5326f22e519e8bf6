// Stand-in for Silverlight's System.Windows.Navigation.NavigationMode (Windows Phone).
namespace System.Windows.Navigation
{
    public enum NavigationMode
    {
        New,
        Back,
        Forward,
        Refresh,
        Reset
    }
}
