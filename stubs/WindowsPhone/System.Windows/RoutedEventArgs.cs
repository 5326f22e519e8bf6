// Stand-in for Silverlight's System.Windows.RoutedEventArgs (Windows Phone).
namespace System.Windows
{
    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; set; }
    }
}
