// Stand-in for Microsoft.Phone.Controls.Maps.Core.MapMode (Bing Maps for Windows Phone): SetView records the
// view asked for last, as a centre and zoom or as a box.
using System.Device.Location;

namespace Microsoft.Phone.Controls.Maps.Core
{
    public class MapMode
    {
        public GeoCoordinate Center { get; private set; }

        public double ZoomLevel { get; private set; }

        public double Heading { get; private set; }

        public double Pitch { get; private set; }

        public LocationRect TargetBoundingRectangle { get; private set; }

        public void SetView(GeoCoordinate center, double zoomLevel, double heading, double pitch, bool animate)
        {
            Center = center;
            ZoomLevel = zoomLevel;
            Heading = heading;
            Pitch = pitch;
            TargetBoundingRectangle = null;
        }

        public void SetView(LocationRect boundingRectangle, bool animate)
        {
            TargetBoundingRectangle = boundingRectangle;
            Center = boundingRectangle.Center;
        }
    }
}
