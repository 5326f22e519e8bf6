// Stand-in for Silverlight's System.Windows.ApplicationUnhandledExceptionEventArgs (Windows Phone): an error that
// escaped the app's code on the UI thread, and whether a handler dealt with it.
namespace System.Windows
{
    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }

        public bool Handled { get; set; }
    }
}
