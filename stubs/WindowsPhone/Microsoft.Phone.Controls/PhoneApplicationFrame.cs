// Stand-in for Microsoft.Phone.Controls.PhoneApplicationFrame (Windows Phone): the frame with its back stack,
// orientation and back key. The host turns the phone by setting Orientation and presses the key by PressBackKey.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationFrame : Frame
    {
        private PageOrientation _orientation = PageOrientation.PortraitUp;

        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        public event EventHandler<CancelEventArgs> BackKeyPress;

        /// <summary>
        /// The back stack, newest entry first.
        /// </summary>
        public IEnumerable<JournalEntry> BackStack
        {
            get { return Journal.ToArray(); }
        }

        public PageOrientation Orientation
        {
            get { return _orientation; }
            set
            {
                if (_orientation == value)
                {
                    return;
                }
                _orientation = value;
                if (OrientationChanged != null)
                {
                    OrientationChanged(this, new OrientationChangedEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Removes and returns the newest back stack entry.
        /// </summary>
        public JournalEntry RemoveBackEntry()
        {
            if (Journal.Count == 0)
            {
                throw new InvalidOperationException("The back stack is empty.");
            }
            var entry = Journal[0];
            Journal.RemoveAt(0);
            return entry;
        }

        /// <summary>
        /// Stand-in hook for the host: the hardware back key. Raises BackKeyPress and, unless a handler
        /// cancels, goes back. Returns false when nothing went back (cancelled, or the app would close).
        /// </summary>
        public bool PressBackKey()
        {
            var e = new CancelEventArgs();
            if (BackKeyPress != null)
            {
                BackKeyPress(this, e);
            }
            if (e.Cancel || !CanGoBack)
            {
                return false;
            }
            GoBack();
            return true;
        }
    }
}
