namespace NavigationCoercion.Actions
{
    using System;
    using System.Linq;
    using Microsoft.Phone.Controls;

    internal class RemoveTillPageAction : RemoveActionBase
    {
        private readonly string _pageType;

        internal RemoveTillPageAction(Type pageType)
        {
            this._pageType = pageType.GetPossibleXamlPagePath();
        }

        internal override void PerformRemoval(PhoneApplicationFrame frame)
        {
            // Newest entries are removed until the newest remaining one has exactly this page
            // path. The comparison is exact, so a query string prevents a match, and an emptied
            // back stack makes First throw.
            while (frame.BackStack.First().Source.ToString() != this._pageType)
            {
                frame.RemoveBackEntry();
            }
        }
    }
}
