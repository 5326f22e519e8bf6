/*
 * Shows both notices as an OK message box on the UI dispatcher. ShowInfoPopup swaps its arguments
 * so Show always gets the message first.
 */
using System.Windows;

namespace Dorvira.PhoneServices.Impl
{
    /// <summary>
    /// Shows the notices as message boxes on the UI thread.
    /// </summary>
    public class NotificationService : INotificationService
    {
        public void ShowDialog(string message, string title)
        {
            Show(message, title);
        }

        public void ShowInfoPopup(string title, string message)
        {
            Show(message, title);
        }

        private static void Show(string message, string title)
        {
            // BeginInvoke queues the box and returns at once, so callers do not wait for it to
            // close.
            Deployment.Current.Dispatcher.BeginInvoke(() => MessageBox.Show(message, title, MessageBoxButton.OK));
        }
    }
}
