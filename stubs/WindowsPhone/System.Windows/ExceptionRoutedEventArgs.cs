// Stand-in for Silverlight's System.Windows.ExceptionRoutedEventArgs (Windows Phone).
namespace System.Windows
{
    public class ExceptionRoutedEventArgs : RoutedEventArgs
    {
        public ExceptionRoutedEventArgs(Exception errorException)
        {
            ErrorException = errorException;
        }

        public Exception ErrorException { get; private set; }
    }
}
