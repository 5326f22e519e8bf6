/*
 * Holds page entries oldest first plus a removal action, and runs the action when the frame's
 * current page and back stack, read newest first, line up with the entries read newest first.
 * Optional entries may be skipped, a wildcard entry takes any one page, and history older than the
 * pattern is ignored. A mismatch, or a NullReferenceException during the attempt, gives false.
 */
namespace NavigationCoercion.Patterns
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Navigation;
    using Actions;
    using Microsoft.Phone.Controls;

    internal class NavigatedPattern : INavigatedPattern
    {
        /// <summary>
        /// The constructor's page comes first, and each Then call appends a later page.
        /// </summary>
        private readonly IList<NavigationEntry> _pages = new List<NavigationEntry>();
        /// <summary>
        /// Set by the last Remove call made, and null until one is made.
        /// </summary>
        private RemoveActionBase _removeAction;

        public NavigatedPattern(Type type)
        {
            this._pages.Add(new NavigationEntry(type));
        }

        public INavigatedPattern ThenTo<TPage>()
        {
            this._pages.Add(new NavigationEntry(typeof(TPage)));
            return this;
        }

        public INavigatedPattern ThenOptionallyTo<TPage>()
        {
            this._pages.Add(new NavigationEntry(typeof(TPage), true));
            return this;
        }

        public INavigatedPattern ThenToAnyPage()
        {
            this._pages.Add(new NavigationEntry());
            return this;
        }

        public void RemoveEntriesFromBackStack(int count)
        {

            this._removeAction = new RemoveStaticCountAction(count);
        }

        public void RemoveEntriesFromBackStackTill<TPage>()
        {
            this._removeAction = new RemoveTillPageAction(typeof(TPage));
        }

        internal bool TryApply(NavigationEventArgs e, PhoneApplicationFrame frame)
        {
            // A null current source or no chosen removal action raises a NullReferenceException,
            // which the catch below turns into false.
            try
            {
                // Get all URL's from back stack entries in order of youngest to oldest.
                var urls =
                    Enumerable.Repeat(frame.CurrentSource.ToString(), 1)
                    .Concat(frame.BackStack.Select(je => je.Source != null ? je.Source.ToString() : string.Empty)).ToList();

                // Example: WhenNavigatedTo<A>().ThenOptionallyTo<C>().ThenTo<B>() with B shown and
                // A behind it gives B matching B, then C failing but optional, then A matching.
                var reverseEnumeratedPages = this._pages.Reverse().GetEnumerator();
                foreach (var url in urls)
                {
                    // Advances until an entry fits this url; once entries run out, the remaining
                    // older urls are ignored.
                    while (reverseEnumeratedPages.MoveNext())
                    {
                        // An empty url from an entry without a source fits only the wildcard, and
                        // other entries match by prefix, so a query string is allowed.
                        if(reverseEnumeratedPages.Current.Page == NavigationEntry.ANY_PAGE || url.StartsWith(reverseEnumeratedPages.Current.Page))
                        {
                            break;
                        }

                        // The page in the univers registered does not match the back stack url.
                        // Is is the page optional? Then we continue to the actual page.
                        if(!reverseEnumeratedPages.Current.IsOptional)
                        {
                            return false;
                        }
                    }
                }

                // Any registered pages left over must be optional.
                while (reverseEnumeratedPages.MoveNext())
                {
                    // Example: pattern A then B, with only B shown and an empty back stack, fails
                    // here on A.
                    if (!reverseEnumeratedPages.Current.IsOptional)
                    {
                        return false;
                    }
                }

                PerformRemoval(frame);
                return true;
            }
            catch (NullReferenceException)
            {
                return false;
            }
        }


        private void PerformRemoval(PhoneApplicationFrame frame)
        {
            this._removeAction.PerformRemoval(frame);
        }

        /// <summary>
        /// One step of the pattern: a page path prefix or the wildcard, and whether that step may
        /// be skipped.
        /// </summary>
        private class NavigationEntry
        {
            public const string ANY_PAGE = "*";

            public NavigationEntry()
            {
                this.Page = ANY_PAGE;
            }

            public NavigationEntry(Type pageType)
            {
                this.Page = pageType.GetPossibleXamlPagePath();
            }
            public NavigationEntry(Type pageType, bool isOptional)
            {
                this.Page = pageType.GetPossibleXamlPagePath();
                this.IsOptional = isOptional;
            }

            public string Page { get; private set; }
            public bool IsOptional { get; private set; }
        }
    }
}
