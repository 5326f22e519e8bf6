// Stand-in for Microsoft.Phone.Controls.Maps.LocationRect (Bing Maps for Windows Phone): a box given by its
// four edges in degrees.
using System.Device.Location;

namespace Microsoft.Phone.Controls.Maps
{
    public class LocationRect
    {
        public LocationRect()
        {
        }

        public LocationRect(GeoCoordinate center, double width, double height)
        {
            North = center.Latitude + height / 2;
            South = center.Latitude - height / 2;
            West = center.Longitude - width / 2;
            East = center.Longitude + width / 2;
        }

        public LocationRect(double north, double west, double south, double east)
        {
            North = north;
            West = west;
            South = south;
            East = east;
        }

        public double North { get; set; }

        public double South { get; set; }

        public double West { get; set; }

        public double East { get; set; }

        public double Width
        {
            get { return East - West; }
        }

        public double Height
        {
            get { return North - South; }
        }

        public GeoCoordinate Northwest
        {
            get { return new GeoCoordinate(North, West); }
        }

        public GeoCoordinate Southeast
        {
            get { return new GeoCoordinate(South, East); }
        }

        public GeoCoordinate Center
        {
            get { return new GeoCoordinate((North + South) / 2, (West + East) / 2); }
        }
    }
}
