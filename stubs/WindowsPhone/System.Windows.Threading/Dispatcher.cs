// Stand-in for Silverlight's System.Windows.Threading.Dispatcher (Windows Phone): one UI "thread" for the app.
// Work runs at once on the calling thread; work posted while other work runs is queued and runs right after
// it, in order, as the phone's message loop would. Work from other threads waits its turn. While work runs,
// the dispatcher's synchronization context is current, and an exception escaping the work goes to
// Application.UnhandledException.
using System.Collections.Generic;
using System.Threading;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private static readonly Dispatcher _current = new Dispatcher();
        private readonly object _sync = new object();
        private readonly Queue<Action> _queue = new Queue<Action>();
        private bool _running;

        internal static Dispatcher Current
        {
            get { return _current; }
        }

        public bool CheckAccess()
        {
            return true;
        }

        /// <summary>
        /// Runs the work now, or right after the work already running on the dispatcher.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            lock (_sync)
            {
                _queue.Enqueue(a);
                if (_running)
                {
                    return;
                }
                _running = true;
                try
                {
                    while (_queue.Count > 0)
                    {
                        Run(_queue.Dequeue());
                    }
                }
                finally
                {
                    _running = false;
                }
            }
        }

        public void BeginInvoke(Delegate d, params object[] args)
        {
            BeginInvoke(() => d.DynamicInvoke(args));
        }

        private void Run(Action work)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(this));
            try
            {
                work();
            }
            catch (Exception e) when (Application.Current.OnUnhandledException(e))
            {
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }
    }
}
