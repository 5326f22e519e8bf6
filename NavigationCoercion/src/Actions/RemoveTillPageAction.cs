namespace NavigationCoercion.Actions
{
    using System;
    using System.Linq;
    using Microsoft.Phone.Controls;

    internal class RemoveTillPageAction : RemoveActionBase
    {
        private readonly string _page;

        internal RemoveTillPageAction(Type pageType)
        {
            this._page = pageType.GetPossibleXamlPagePath();
        }

        internal override void PerformRemoval(PhoneApplicationFrame frame)
        {
            // Newest entries are removed until the newest remaining one is this page, matched by
            // prefix as the patterns match, so a query string does not prevent a match. Without
            // the page, the whole back stack is removed.
            while (frame.BackStack.Any() && !frame.BackStack.First().Source.ToString().StartsWith(this._page))
            {
                frame.RemoveBackEntry();
            }
        }
    }
}
