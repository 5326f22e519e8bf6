// Stand-in for Microsoft.Phone.Shell.SystemTray (Windows Phone): the progress indicator each page shows in
// the system tray.
using System.Windows;

namespace Microsoft.Phone.Shell
{
    public static class SystemTray
    {
        public static readonly DependencyProperty ProgressIndicatorProperty =
            DependencyProperty.RegisterAttached("ProgressIndicator", typeof(ProgressIndicator), typeof(SystemTray), new PropertyMetadata(null));

        public static void SetProgressIndicator(DependencyObject element, ProgressIndicator progressIndicator)
        {
            element.SetValue(ProgressIndicatorProperty, progressIndicator);
        }

        public static ProgressIndicator GetProgressIndicator(DependencyObject element)
        {
            return (ProgressIndicator)element.GetValue(ProgressIndicatorProperty);
        }
    }
}
