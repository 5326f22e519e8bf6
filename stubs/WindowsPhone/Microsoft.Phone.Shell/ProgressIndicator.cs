// Stand-in for Microsoft.Phone.Shell.ProgressIndicator (Windows Phone): the system tray's progress bar;
// nothing is drawn, the values are kept.
using System.Windows;

namespace Microsoft.Phone.Shell
{
    public class ProgressIndicator : DependencyObject
    {
        public bool IsVisible { get; set; }

        public bool IsIndeterminate { get; set; }

        public string Text { get; set; }

        public double Value { get; set; }
    }
}
