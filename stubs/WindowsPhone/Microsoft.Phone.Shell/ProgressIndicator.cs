// Stand-in for Microsoft.Phone.Shell.ProgressIndicator (Windows Phone): the progress bar of the system tray.
// Nothing is drawn; the state is kept for whoever looks.
using System.Windows;

namespace Microsoft.Phone.Shell
{
    public class ProgressIndicator : DependencyObject
    {
        public bool IsIndeterminate { get; set; }

        public bool IsVisible { get; set; }
    }
}
