/*
 * Matches an outgoing navigation by target page path prefix and an optional condition, cancels it
 * and hands the frame to the chosen redirect action.
 */
namespace NavigationCoercion.Patterns
{
    using System;
    using System.Windows.Navigation;
    using Actions;
    using Microsoft.Phone.Controls;

    internal class NavigatingPattern : INavigatingPattern
    {
        private readonly string _page;
        private RedirectActionBase _action;
        /// <summary>
        /// Null means no condition, and calling If again replaces any earlier condition.
        /// </summary>
        private Func<bool> _condition;

        public NavigatingPattern(Type type)
        {
            this._page = type.GetPossibleXamlPagePath();
        }

        public void RedirectWithReturnUri<T>(string paramKey)
        {
            this._action = new RedirectWithReturnUriAction(typeof(T), paramKey);
        }

        public INavigatingPattern If(Func<bool> condition)
        {
            this._condition = condition;
            return this;
        }

        public void RedirectTo<T>()
        {
            this._action = new RedirectAction(typeof(T));
        }

        internal bool TryApply(NavigatingCancelEventArgs e, PhoneApplicationFrame frame)
        {
            var url = e.Uri.ToString();
            // The condition runs only after the url prefix has matched.
            var applies = url.StartsWith(this._page) && (this._condition == null || this._condition());
            if (!applies)
            {
                return false;
            }
            // Canceling stops the original navigation, while the redirect is queued on the
            // dispatcher and runs later.
            e.Cancel = true;
            this._action.PerformRedirect(frame);
            return true;
        }
    }
}
