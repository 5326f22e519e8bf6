// Stand-in for Microsoft.Phone.Shell.SystemTray (Windows Phone): the progress indicator attached to a page.
using System.Windows;

namespace Microsoft.Phone.Shell
{
    public static class SystemTray
    {
        public static readonly DependencyProperty ProgressIndicatorProperty =
            DependencyProperty.RegisterAttached("ProgressIndicator", typeof(ProgressIndicator), typeof(SystemTray), null);

        public static ProgressIndicator GetProgressIndicator(DependencyObject element)
        {
            return (ProgressIndicator) element.GetValue(ProgressIndicatorProperty);
        }

        public static void SetProgressIndicator(DependencyObject element, ProgressIndicator value)
        {
            element.SetValue(ProgressIndicatorProperty, value);
        }
    }
}
