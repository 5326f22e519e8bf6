/*
 * Redirects a frame to a fixed page and carries the current page's address as an escaped query
 * parameter under a key the caller chooses.
 */
namespace NavigationCoercion.Actions
{
    using System;
    using Microsoft.Phone.Controls;

    internal class RedirectWithReturnUriAction : RedirectActionBase
    {
        private readonly string _page;
        private readonly string _keyName;

        public RedirectWithReturnUriAction(Type pageType, string key)
        {
            this._page = pageType.GetPossibleXamlPagePath();
            this._keyName = key;
        }

        internal override void PerformRedirect(PhoneApplicationFrame frame)
        {
            // CurrentSource is read when the queued call runs; for example, /Views/Home.xaml with
            // key ret gives /Login.xaml?ret=%2FViews%2FHome.xaml.
            frame.Dispatcher.BeginInvoke(() =>
            {
                // The return address is escaped, so its own query string stays inside the value.
                var pageWithParam = string.Format("{0}?{1}={2}", this._page, this._keyName,
                    Uri.EscapeDataString(frame.CurrentSource.ToString()));
                frame.Navigate(new Uri(pageWithParam, UriKind.Relative));
            });
        }
    }
}
