// Stand-in for Silverlight's System.Windows.Threading.DispatcherSynchronizationContext (Windows Phone): current
// while the UI dispatcher runs work, so the continuations of the app's async methods, and an exception escaping
// one of them, are posted back to the dispatcher.
using System.Threading;

namespace System.Windows.Threading
{
    public class DispatcherSynchronizationContext : SynchronizationContext
    {
        private readonly Dispatcher _dispatcher;

        public DispatcherSynchronizationContext(Dispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            _dispatcher.BeginInvoke(() => d(state));
        }
    }
}
