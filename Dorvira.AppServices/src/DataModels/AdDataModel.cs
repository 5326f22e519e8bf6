/*
 * Holds the data for one ad in a list, plus a map variant that turns its stored point into a
 * GeoCoordinate for clustering. Two comparers treat ads as equal when their Id strings match. The
 * class derives from PropertyChangedBase, but its auto-properties raise no change notifications
 * themselves.
 */
using System.Device.Location;
using Dorvira.DomainEntities;
using Caliburn.Micro;
using ClusteredMap;

namespace Dorvira.AppServices.DataModels
{
    public class AdDataModel:PropertyChangedBase
    {
        public string Id { get; set; }

        public string SmallImageUri { get; set; }

        public string Title { get; set; }

        public string Location { get; set; }

        public string Address { get; set; }
        
        public string CreateDate { get; set; }

        public bool HasPrice { get; set; }
        public string Price { get; set; }

        public string PriceMetric { get; set; }

        public bool IsHighlighted { get; set; }

        public GeoPoint Coordinates { get; set; }

        public AdStatus Status { get; set; }
    }

    public class AdMapDataModel : AdDataModel, IGeoLocatable
    {
        /// <summary>
        /// Forwards to the explicit interface member, so callers get the same conversion without
        /// casting to IGeoLocatable.
        /// </summary>
        public GeoCoordinate GeoLocation
        {
            get { return ((IGeoLocatable) this).Location; }
        }

        GeoCoordinate IGeoLocatable.Location
        {
            get
            {
                // An ad with no stored point has no location, so it gets null and not a coordinate
                // at 0,0.
                if (Coordinates == null)
                    return null;

                // A new GeoCoordinate is built on each read, so changing the returned object
                // leaves Coordinates untouched.
                return new GeoCoordinate
                {
                    Latitude = Coordinates.Lat,
                    Longitude = Coordinates.Long
                };
            }
        }
    }

    public class AdDataModelComparer : System.Collections.Generic.IEqualityComparer<AdDataModel>
    {
        public bool Equals(AdDataModel x, AdDataModel y)
        {
            // The static String.Equals treats two null Ids as equal, so matching depends only on
            // Id and never on other fields.
            return System.String.Equals(x.Id, y.Id);
        }

        public int GetHashCode(AdDataModel obj)
        {
            // Hashes only Id, so ads that Equals counts as the same fall into the same bucket.
            return obj.Id.GetHashCode();
        }
    }

    public class AdMapDataModelComparer : System.Collections.Generic.IEqualityComparer<AdMapDataModel>
    {
        public bool Equals(AdMapDataModel x, AdMapDataModel y)
        {
            return System.String.Equals(x.Id, y.Id);
        }

        public int GetHashCode(AdMapDataModel obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
