/*
 * Reports positions in two ways. A long-lived watcher, which the caller starts and stops, forwards
 * each position change as LocationChanged. Each GetLocation call instead starts a one-shot watcher
 * that stops after its first answer. ToGeoPoint converts every coordinate and turns unknown
 * locations into NaN.
 */
using System;
using System.Device.Location;
using System.Threading;
using System.Threading.Tasks;

namespace Dorvira.PhoneServices.Impl
{
    /// <summary>
    /// IGpsNavigator over GeoCoordinateWatcher. GetLocation uses a watcher of its own, so Start and
    /// Stop of the pages don't cut it off.
    /// </summary>
    public class GpsNavigator : IGpsNavigator
    {
        private static readonly TimeSpan FixTimeout = TimeSpan.FromSeconds(30);

        private readonly GeoCoordinateWatcher _watcher = new GeoCoordinateWatcher(GeoPositionAccuracy.Default);

        public GpsNavigator()
        {
            _watcher.PositionChanged += (sender, e) =>
            {
                // The delegate is copied first, so a handler removed between the null check and
                // the call cannot cause a NullReferenceException.
                var handler = LocationChanged;
                if (handler != null)
                    handler(this, new LocationChangedEventAgrs(ToGeoPoint(e.Position.Location)));
            };
        }

        public event EventHandler<LocationChangedEventAgrs> LocationChanged;

        public void Start()
        {
            _watcher.Start();
        }

        public void Stop()
        {
            _watcher.Stop();
        }

        /// <summary>
        /// No fix (no data, location disabled, or nothing within 30 seconds) calls back with NaN.
        /// </summary>
        public void GetLocation(Action<GeoPoint> callback)
        {
            var watcher = new GeoCoordinateWatcher(GeoPositionAccuracy.Default);
            // Acts as a once-only flag: whichever of a position, a NoData or Disabled status, or
            // the timeout comes first sets it, stops the watcher and calls back, and the later
            // ones return.
            var done = 0;
            Action<GeoPoint> finish = point =>
            {
                if (Interlocked.Exchange(ref done, 1) == 1)
                    return;

                watcher.Stop();
                callback(point);
            };
            var failed = new GeoPoint(double.NaN, double.NaN);

            watcher.PositionChanged += (sender, e) => finish(ToGeoPoint(e.Position.Location));
            watcher.StatusChanged += (sender, e) =>
            {
                if (e.Status == GeoPositionStatus.NoData || e.Status == GeoPositionStatus.Disabled)
                    finish(failed);
            };
            // The delay always runs. After a successful fix it finds done set and does nothing. If
            // it wins, the callback runs on a thread-pool thread.
            Task.Delay(FixTimeout).ContinueWith(t => finish(failed));
            // Started only after all handlers are attached, so an early position or status event
            // is not lost.
            watcher.Start();
        }

        private static GeoPoint ToGeoPoint(GeoCoordinate coordinate)
        {
            // A null or unknown coordinate maps to NaN, the same value the failure paths of
            // GetLocation use.
            return coordinate == null || coordinate.IsUnknown
                       ? new GeoPoint(double.NaN, double.NaN)
                       : new GeoPoint(coordinate.Latitude, coordinate.Longitude);
        }
    }
}
