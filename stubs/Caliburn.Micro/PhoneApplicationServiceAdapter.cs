// Stand-in for Caliburn.Micro 1.x (phone) PhoneApplicationServiceAdapter: IPhoneService over
// PhoneApplicationService.Current, passing on its lifetime events and its State.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Microsoft.Phone.Shell;

namespace Caliburn.Micro
{
    public class PhoneApplicationServiceAdapter : IPhoneService
    {
        private readonly PhoneApplicationService _service;

        /// <summary>
        /// The rootFrame argument goes unused in this stub, whereas Caliburn.Micro's adapter hooks
        /// the frame's navigation events to raise its own resurrection events.
        /// </summary>
        public PhoneApplicationServiceAdapter(Frame rootFrame)
        {
            _service = PhoneApplicationService.Current;
            _service.Launching += (s, e) =>
            {
                IsResurrecting = false;
                Raise(Launching, e);
            };
            _service.Activated += (s, e) =>
            {
                IsResurrecting = !e.IsApplicationInstancePreserved;
                Raise(Activated, e);
            };
            _service.Deactivated += (s, e) =>
            {
                IsResurrecting = false;
                Raise(Deactivated, e);
            };
            _service.Closing += (s, e) => Raise(Closing, e);
        }

        public event EventHandler<LaunchingEventArgs> Launching;

        public event EventHandler<ActivatedEventArgs> Activated;

        public event EventHandler<DeactivatedEventArgs> Deactivated;

        public event EventHandler<ClosingEventArgs> Closing;

        public IDictionary<string, object> State
        {
            get { return _service.State; }
        }

        public bool IsResurrecting { get; private set; }

        private void Raise<TArgs>(EventHandler<TArgs> handler, TArgs e)
        {
            if (handler != null)
                handler(this, e);
        }
    }
}
