// Stand-in for System.Device.Location.GeoCoordinate (Windows Phone): a point, equal to another with the same
// latitude and longitude.
namespace System.Device.Location
{
    public class GeoCoordinate : IEquatable<GeoCoordinate>
    {
        public static readonly GeoCoordinate Unknown = new GeoCoordinate();

        private const double EarthRadius = 6378137;

        public GeoCoordinate()
            : this(double.NaN, double.NaN)
        {
        }

        /// <summary>
        /// No range check here or in the setters, unlike .NET, which throws
        /// ArgumentOutOfRangeException for a latitude outside -90 to 90 or a longitude outside -180
        /// to 180.
        /// </summary>
        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public bool IsUnknown
        {
            get { return Equals(Unknown); }
        }

        /// <summary>
        /// Great-circle distance in metres.
        /// </summary>
        public double GetDistanceTo(GeoCoordinate other)
        {
            // A NaN coordinate, as in Unknown, gives NaN here, where .NET throws
            // ArgumentException.
            var lat1 = Latitude * Math.PI / 180;
            var lat2 = other.Latitude * Math.PI / 180;
            var dLat = lat2 - lat1;
            var dLon = (other.Longitude - Longitude) * Math.PI / 180;
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return EarthRadius * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        public bool Equals(GeoCoordinate other)
        {
            return !ReferenceEquals(other, null) && Latitude.Equals(other.Latitude) && Longitude.Equals(other.Longitude);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as GeoCoordinate);
        }

        public override int GetHashCode()
        {
            return Latitude.GetHashCode() ^ Longitude.GetHashCode();
        }

        public override string ToString()
        {
            return IsUnknown ? "Unknown" : string.Format(Globalization.CultureInfo.InvariantCulture, "{0}, {1}", Latitude, Longitude);
        }
    }
}
