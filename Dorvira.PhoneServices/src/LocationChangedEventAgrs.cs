/*
 * Event data carrying the new position as a GeoPoint, which may hold NaN coordinates.
 */
using System;

namespace Dorvira.PhoneServices
{
    public class LocationChangedEventAgrs : EventArgs
    {
        public LocationChangedEventAgrs(GeoPoint newPoint)
        {
            NewPoint = newPoint;
        }

        public GeoPoint NewPoint { get; private set; }
    }
}
