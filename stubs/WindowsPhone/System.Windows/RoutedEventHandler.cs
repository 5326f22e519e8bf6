// Stand-in for Silverlight's System.Windows.RoutedEventHandler (Windows Phone).
namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
}
