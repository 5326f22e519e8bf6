/*
 * Exposes one GeoCoordinate, read by clustering, comparison and bounds code.
 */
using System.Device.Location;
namespace ClusteredMap
{
    public interface IGeoLocatable
    {
        GeoCoordinate Location { get;}
    }
}
