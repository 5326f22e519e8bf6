// Stand-in for System.Device.Location.GeoPosition<T> (Windows Phone).
namespace System.Device.Location
{
    public class GeoPosition<T>
    {
        public GeoPosition(DateTimeOffset timestamp, T position)
        {
            Timestamp = timestamp;
            Location = position;
        }

        public DateTimeOffset Timestamp { get; private set; }

        public T Location { get; private set; }
    }
}
