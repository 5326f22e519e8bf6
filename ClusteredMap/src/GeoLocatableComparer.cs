/*
 * Treats two points as equal when their Location values are equal, with a matching hash, for use
 * in set operations over points.
 */
using System.Collections.Generic;

namespace ClusteredMap
{
    public class GeoLocatableComparer : IEqualityComparer<IGeoLocatable>
    {
        /// <summary>
        /// Created on the first read of Instance and reused afterwards.
        /// </summary>
        private static GeoLocatableComparer _instance;
        public static GeoLocatableComparer Instance {
            get { return _instance ?? (_instance = new GeoLocatableComparer()); }
        }
        
        public bool Equals(IGeoLocatable x, IGeoLocatable y)
        {
            return x.Location.Equals(y.Location);
        }

        public int GetHashCode(IGeoLocatable obj)
        {
            return obj.Location.GetHashCode();
        }
    }
}
