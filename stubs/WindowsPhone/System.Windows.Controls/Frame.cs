// Stand-in for the Windows Phone System.Windows.Controls.Frame: keeps the current page URI and a real back
// stack. A navigation runs through the UI dispatcher: Navigating (cancellable), then the stack moves and
// Navigated is raised. No page is loaded or drawn; Content is whatever the host puts there.
using System.Collections.Generic;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public class Frame : ContentControl, INavigate
    {
        /// <summary>
        /// Back stack entries, newest first.
        /// </summary>
        internal readonly List<JournalEntry> Journal = new List<JournalEntry>();

        public event NavigatedEventHandler Navigated;

        public event NavigatingCancelEventHandler Navigating;

        public Uri CurrentSource { get; private set; }

        public Uri Source
        {
            get { return CurrentSource; }
            set { Navigate(value); }
        }

        public bool CanGoBack
        {
            get { return Journal.Count > 0; }
        }

        /// <summary>
        /// Navigates to the page: the current one goes onto the back stack unless a Navigating handler cancels.
        /// Returns false when the navigation ran at once and was cancelled.
        /// </summary>
        public bool Navigate(Uri source)
        {
            var done = true;
            Dispatcher.BeginInvoke(() => done = Move(source, NavigationMode.New));
            return done;
        }

        /// <summary>
        /// Goes back to the newest back stack entry, which leaves the stack, unless a Navigating handler cancels.
        /// </summary>
        public void GoBack()
        {
            if (!CanGoBack)
            {
                throw new InvalidOperationException("The back stack is empty.");
            }
            Dispatcher.BeginInvoke(() => Move(Journal[0].Source, NavigationMode.Back));
        }

        private bool Move(Uri source, NavigationMode mode)
        {
            var navigating = new NavigatingCancelEventArgs(source, mode);
            if (Navigating != null)
            {
                Navigating(this, navigating);
            }
            if (navigating.Cancel)
            {
                return false;
            }
            if (mode == NavigationMode.Back)
            {
                Journal.RemoveAt(0);
            }
            else if (CurrentSource != null)
            {
                Journal.Insert(0, new JournalEntry(CurrentSource));
            }
            CurrentSource = source;
            if (Navigated != null)
            {
                Navigated(this, new NavigationEventArgs(source, mode, Content));
            }
            return true;
        }
    }
}
