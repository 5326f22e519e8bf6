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
            // The current source is read when the dispatched call runs, after the cancel, so it is
            // the page the user was leaving.
            frame.Dispatcher.BeginInvoke(() =>
            {
                // cross your fingers there's not previous query string var.
                var pageWithParam = string.Format("{0}?{1}={2}", this._page, this._keyName, frame.CurrentSource);
                frame.Navigate(new Uri(pageWithParam, UriKind.Relative));
            });
        }
    }
}
