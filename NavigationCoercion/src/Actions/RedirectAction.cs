/*
 * Sends a frame to one fixed page, whose relative path is derived from a page type when the action
 * is built.
 */
namespace NavigationCoercion.Actions
{
    using System;
    using Microsoft.Phone.Controls;

    internal class RedirectAction : RedirectActionBase
    {
        private readonly string _page;

        public RedirectAction(Type pageType)
        {
            this._page = pageType.GetPossibleXamlPagePath();
        }

        internal override void PerformRedirect(PhoneApplicationFrame frame)
        {
            // Queued on the dispatcher, so the navigation starts later rather than during this
            // call.
            frame.Dispatcher.BeginInvoke(() => frame.Navigate(new Uri(this._page, UriKind.Relative)));
        }
    }
}
