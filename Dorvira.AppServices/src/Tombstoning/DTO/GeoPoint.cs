/*
 * Serializable latitude and longitude pair. AdMapDataModel copies Lat and Long into a
 * GeoCoordinate.
 */
using System.Runtime.Serialization;

namespace Dorvira.AppServices.Tombstoning.DTO
{
    [DataContract]
    public class GeoPoint
    {
        [DataMember]
        public double Long { get; set; }
        [DataMember]
        public double Lat { get; set; }
    }
}
