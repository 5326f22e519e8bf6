// Stand-in for Microsoft.Phone.Shell.PhoneApplicationService (Windows Phone): the lifetime events and the
// State dictionary that outlives a tombstone. The host drives the lifetime through Launch, Deactivate,
// Activate and Close.
using System;
using System.Collections.Generic;

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        private static PhoneApplicationService _current;

        public PhoneApplicationService()
        {
            State = new Dictionary<string, object>();
            _current = this;
        }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;

        /// <summary>
        /// The application's service; one is created on first use when the host made none.
        /// </summary>
        public static PhoneApplicationService Current
        {
            get { return _current ?? new PhoneApplicationService(); }
        }

        /// <summary>
        /// Page and application state kept while the app is deactivated, also over a tombstone.
        /// </summary>
        public IDictionary<string, object> State { get; private set; }

        /// <summary>
        /// Stand-in hook: the app starts fresh from its tile; earlier state is gone.
        /// </summary>
        public void Launch()
        {
            State.Clear();
            if (Launching != null)
            {
                Launching(this, new LaunchingEventArgs());
            }
        }

        /// <summary>
        /// Stand-in hook: the user leaves the app (start key, a launcher or chooser).
        /// </summary>
        public void Deactivate()
        {
            if (Deactivated != null)
            {
                Deactivated(this, new DeactivatedEventArgs());
            }
        }

        /// <summary>
        /// Stand-in hook: the user comes back; instancePreserved is false after a tombstone.
        /// </summary>
        public void Activate(bool instancePreserved)
        {
            if (Activated != null)
            {
                Activated(this, new ActivatedEventArgs(instancePreserved));
            }
        }

        /// <summary>
        /// Stand-in hook: the user backs out of the first page; State is dropped.
        /// </summary>
        public void Close()
        {
            if (Closing != null)
            {
                Closing(this, new ClosingEventArgs());
            }
            State.Clear();
        }
    }
}
