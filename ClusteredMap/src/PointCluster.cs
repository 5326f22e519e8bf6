/*
 * Cluster of located items keeping their mean location, count, a rect grown by each added point,
 * and the single item while it holds one.
 */
using System.Device.Location;
using Microsoft.Phone.Controls.Maps;

namespace ClusteredMap
{
    public class PointCluster : IGeoLocatable
    {
        public PointCluster(IGeoLocatable item)
        {
            Location = item.Location;
            PointsCount = 1;
            Item = item;
            Rect = new LocationRect(Location, 0, 0);
        }

        public GeoCoordinate Location { get; private set; }
        public LocationRect Rect { get; private set; }
        public int PointsCount { get; private set; }
        public IGeoLocatable Item { get; private set; }

        internal void AddPoint(IGeoLocatable location)
        {
            // Item is null once two or more points are held.
            Item = null;
            // Running mean: a centre at latitude 10 with one point, plus a point at 20, gives
            // (10*1+20)/2 = 15.
            var latitude = (Location.Latitude * PointsCount + location.Location.Latitude) / (PointsCount + 1);
            var longitude = (Location.Longitude * PointsCount + location.Location.Longitude) / (PointsCount + 1);

            Location = new GeoCoordinate(latitude, longitude);
            Rect.AddPoint(location.Location);
            PointsCount += 1;
        }
    }
}
