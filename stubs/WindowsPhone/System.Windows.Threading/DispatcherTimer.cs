// Stand-in for Silverlight's System.Windows.Threading.DispatcherTimer (Windows Phone): ticks every Interval
// of real time while started, each Tick raised through the UI dispatcher.
using System.Threading;

namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        private readonly object _sync = new object();
        private Timer _timer;
        private int _generation;

        public event EventHandler Tick;

        public TimeSpan Interval { get; set; }

        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Starts ticking; a started timer restarts its interval.
        /// </summary>
        public void Start()
        {
            lock (_sync)
            {
                StopTimer();
                IsEnabled = true;
                var generation = _generation;
                var period = Interval > TimeSpan.Zero ? Interval : TimeSpan.FromMilliseconds(1);
                _timer = new Timer(_ => OnElapsed(generation), null, period, period);
            }
        }

        public void Stop()
        {
            lock (_sync)
            {
                StopTimer();
            }
        }

        private void StopTimer()
        {
            IsEnabled = false;
            _generation++;
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        private void OnElapsed(int generation)
        {
            Dispatcher.Current.BeginInvoke(() =>
            {
                if (generation == _generation && Tick != null)
                {
                    Tick(this, EventArgs.Empty);
                }
            });
        }
    }
}
