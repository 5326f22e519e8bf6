// Stand-in for System.Device.Location.GeoCoordinateWatcher (Windows Phone). The position comes from the
// setting DORVIRA_GPS="latitude,longitude" (invariant culture), read at each Start. Set: Start reports
// Initializing, then Ready and the position. Unset or unreadable: Initializing, then NoData, and no fix.
// Events come on the UI dispatcher after Start returns, as the phone reports a fix later.
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace System.Device.Location
{
    public class GeoCoordinateWatcher : IDisposable
    {
        public const string Setting = "DORVIRA_GPS";

        private int _generation;

        public GeoCoordinateWatcher()
            : this(GeoPositionAccuracy.Default)
        {
        }

        public GeoCoordinateWatcher(GeoPositionAccuracy desiredAccuracy)
        {
            // Kept only, since every fix here comes from the setting, while on the phone High asks
            // for the most accurate fix, GPS included.
            DesiredAccuracy = desiredAccuracy;
            Status = GeoPositionStatus.Disabled;
            Position = new GeoPosition<GeoCoordinate>(DateTimeOffset.MinValue, GeoCoordinate.Unknown);
        }

        public event EventHandler<GeoPositionChangedEventArgs<GeoCoordinate>> PositionChanged;

        public event EventHandler<GeoPositionStatusChangedEventArgs> StatusChanged;

        public GeoPositionAccuracy DesiredAccuracy { get; private set; }

        /// <summary>
        /// Kept only, since each Start gives at most one fix, unlike the phone, where it is the
        /// distance in metres to move before another PositionChanged.
        /// </summary>
        public double MovementThreshold { get; set; }

        public GeoPositionStatus Status { get; private set; }

        public GeoPosition<GeoCoordinate> Position { get; private set; }

        public void Start()
        {
            Start(false);
        }

        /// <summary>
        /// The flag is ignored and no permission is asked, unlike .NET, where true keeps Start from
        /// showing the permission prompt.
        /// </summary>
        public void Start(bool suppressPermissionPrompt)
        {
            var generation = ++_generation;
            var location = ReadSetting();
            Task.Run(() => Dispatcher.BeginInvoke(() =>
            {
                if (generation != _generation)
                {
                    return;
                }
                ChangeStatus(GeoPositionStatus.Initializing);
                if (location == null)
                {
                    ChangeStatus(GeoPositionStatus.NoData);
                    return;
                }
                Position = new GeoPosition<GeoCoordinate>(DateTimeOffset.Now, location);
                ChangeStatus(GeoPositionStatus.Ready);
                if (PositionChanged != null)
                {
                    PositionChanged(this, new GeoPositionChangedEventArgs<GeoCoordinate>(Position));
                }
            }));
        }

        public void Stop()
        {
            _generation++;
            ChangeStatus(GeoPositionStatus.Disabled);
        }

        public void Dispose()
        {
            Stop();
        }

        private Dispatcher Dispatcher
        {
            get { return System.Windows.Deployment.Current.Dispatcher; }
        }

        private void ChangeStatus(GeoPositionStatus status)
        {
            if (Status == status)
            {
                return;
            }
            Status = status;
            if (StatusChanged != null)
            {
                StatusChanged(this, new GeoPositionStatusChangedEventArgs(status));
            }
        }

        private static GeoCoordinate ReadSetting()
        {
            var value = Environment.GetEnvironmentVariable(Setting);
            var parts = string.IsNullOrEmpty(value) ? new string[0] : value.Split(',');
            double latitude;
            double longitude;
            if (parts.Length == 2
                && double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                && double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
            {
                return new GeoCoordinate(latitude, longitude);
            }
            return null;
        }
    }
}
