// Stand-in for Caliburn.Micro 1.x (phone) IPhoneService: the application's lifetime events and phone state.
using System;
using System.Collections.Generic;
using Microsoft.Phone.Shell;

namespace Caliburn.Micro
{
    public interface IPhoneService
    {
        IDictionary<string, object> State { get; }

        /// <summary>
        /// True from an activation after a tombstone until the next launch or deactivation.
        /// </summary>
        bool IsResurrecting { get; }

        event EventHandler<LaunchingEventArgs> Launching;

        event EventHandler<ActivatedEventArgs> Activated;

        event EventHandler<DeactivatedEventArgs> Deactivated;

        event EventHandler<ClosingEventArgs> Closing;
    }
}
