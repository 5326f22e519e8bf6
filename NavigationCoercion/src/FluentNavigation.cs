namespace NavigationCoercion
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;
    using Patterns;

    /// <summary>
    /// Constains methods that allow you to manipulate the navigation stack.
    /// </summary>
    public class FluentNavigation
    {
        /// <summary>
        /// The cast in OnNavigating assumes every entry here is a NavigatingPattern, which holds
        /// because only WhenNavigatingTo adds to this list.
        /// </summary>
        private readonly List<INavigatingPattern> _navigatingActions = new List<INavigatingPattern>();
        private readonly List<INavigatedPattern> _navigatedActions = new List<INavigatedPattern>();
        private readonly PhoneApplicationFrame frame;

        /// <summary>
        /// Initializes a new instance of the <see cref="FluentNavigation"/> class.
        /// </summary>
        /// <param name="frame">The frame to operate on.</param>
        /// <remarks>For the best experience it is recomended that this project is used in a Silverlight for Windows Phone application.</remarks>
        public FluentNavigation(PhoneApplicationFrame frame)
        {
            this.frame = frame;
            // Both handlers stay attached for the frame's lifetime, and this object stays
            // reachable through them.
            this.frame.Navigated += OnNavigated;
            this.frame.Navigating += OnNavigating;
        }

        /// <summary>
        /// Allows you to navigate towards (B, backstack) (A).
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns><see cref="INavigatedPattern"/>.</returns>
        public INavigatedPattern WhenNavigatedTo<T>()
        {
            var navigatedPattern = new NavigatedPattern(typeof(T));
            this._navigatedActions.Add(navigatedPattern);
            return navigatedPattern;
        }

        /// <summary>
        /// Allows you to navigate towards (A) (towards something, B?, maybe A).
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns><see cref="INavigatingPattern"/>.</returns>
        public INavigatingPattern WhenNavigatingTo<T>()
        {
            var navigatingPattern = new NavigatingPattern(typeof(T));
            _navigatingActions.Add(navigatingPattern);
            return navigatingPattern;
        }

        private void OnNavigating(object sender, NavigatingCancelEventArgs e)
        {
            // Patterns are tried in registration order and only the first one that matches
            // redirects, so register the more specific patterns first.
            foreach (var navigatingAction in this._navigatingActions.Cast<NavigatingPattern>())
            {
                if (navigatingAction.TryApply(e, this.frame))
                {
                    return;
                }
            }
        }

        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            // Without a current page or a back stack there is nothing to compare against, so no
            // pattern is tested.
            if (this.frame.CurrentSource == null || this.frame.BackStack == null)
            {
                return;
            }

            // The first registered pattern that matches trims the back stack and stops the loop.
            // Later patterns are not checked even if they would also match.
            foreach (var navigatedAction in this._navigatedActions.Cast<NavigatedPattern>())
            {
                if (navigatedAction.TryApply(e, this.frame))
                {
                    return;
                }
            }
        }
    }
}
