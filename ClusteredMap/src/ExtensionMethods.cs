/*
 * Geometry helpers on map coordinates: growing a LocationRect around a point, inside tests for
 * points and rectangles with optional slack and with a west edge east of the east edge, and a
 * flat-earth distance in metres used for clustering. The comparer treats items as equal by runtime
 * type and location.
 */
using System;
using System.Collections.Generic;
using System.Device.Location;
using Microsoft.Phone.Controls.Maps;

namespace ClusteredMap
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Moves only the edges the point lies beyond; a point already inside leaves the rect
        /// unchanged.
        /// </summary>
        public static void AddPoint(this LocationRect rect, GeoCoordinate point)
        {
            if (rect.West > point.Longitude)
            {
                rect.West = point.Longitude;
            }
            if (rect.East < point.Longitude)
            {
                rect.East = point.Longitude;
            }
            if (rect.South > point.Latitude)
            {
                rect.South = point.Latitude;
            }
            if (rect.North < point.Latitude)
            {
                rect.North = point.Latitude;
            }
        }
        public static bool ContainsApprox(this LocationRect rect, GeoCoordinate point, int overhangPercentAllowed)
        {
            var heightToOverhang = rect.Height*overhangPercentAllowed/100;
            var widthToOverhang = rect.Width * overhangPercentAllowed / 100;
            // Slack applies only when width and height are both at most 10 degrees; a
            // 2-degree-wide rect at 10 percent gains 0.2 degrees each side.
            if (rect.Width > 10 || rect.Height > 10)
            {
                heightToOverhang = 0;
                widthToOverhang = 0;
            }
            return Contains(rect.West - widthToOverhang, rect.East + widthToOverhang, rect.North + heightToOverhang, rect.South - heightToOverhang, point.Longitude, point.Latitude);
        }
        public static bool Contains(this LocationRect rect, GeoCoordinate point)
        {
            return Contains(rect.West, rect.East, rect.North, rect.South, point.Longitude, point.Latitude);
        }
        public static bool Contains(this LocationRect rect, LocationRect toVerify)
        {
            // Only the north-west and south-east corners are tested.
            return Contains(rect.West, rect.East, rect.North, rect.South, toVerify.West, toVerify.North) &&
                    Contains(rect.West, rect.East, rect.North, rect.South, toVerify.East, toVerify.South);
        }
        public static bool Contains(double left, double right, double top, double bottom, double pointX, double pointY)
        {
            // With West 170 and East -170 the bounds swap to -170..170, and a longitude outside
            // that range counts as inside.
            var invert = right < left;
            if (invert)
            {
                var temp = right;
                right = left;
                left = temp;
            }
            
            // Comparisons are strict, so a point on an edge is outside.
            var containsX = pointX > left && pointX < right;
            var containsY = pointY < top && pointY > bottom;
            if (invert)
            {
                return !containsX && containsY;
            }
            return containsY && containsX;
        }
        public static double GetDistanceToFast(this GeoCoordinate first, GeoCoordinate second, double lngToLatKoeff)
        {
            // 111110 metres per degree of latitude; longitude degrees shrink by the cosine factor.
            // A 0.01-degree latitude gap gives 1111.1 metres.
            var toMGeocordinate = 111110*lngToLatKoeff;
            var dy = second.Latitude - first.Latitude;
            var dx = second.Longitude - first.Longitude;
            return Math.Sqrt(Sqr(dy*111110) + Sqr(dx*toMGeocordinate));
        }
        static double Sqr(double d)
        {
            return d*d;
        }
    }

    class IGeoLocatableComparer :IEqualityComparer<IGeoLocatable> 
    {
        public bool Equals(IGeoLocatable x, IGeoLocatable y)
        {
            // Two clusters with the same centre are equal even if they hold different points.
            return x.GetType() == y.GetType() && x.Location.Equals(y.Location);
        }

        public int GetHashCode(IGeoLocatable obj)
        {
            return obj.Location.GetHashCode() + obj.GetType().GetHashCode();
        }
    }
}
