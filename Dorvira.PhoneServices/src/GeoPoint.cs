/*
 * Immutable latitude and longitude pair; GpsNavigator sets both to NaN when there is no fix.
 */
namespace Dorvira.PhoneServices
{
    public class GeoPoint
    {
        public GeoPoint(double lat, double @long)
        {
            Lat = lat;
            Long = @long;
        }

        public double Lat { get; private set; }

        public double Long { get; private set; }
    }
}
