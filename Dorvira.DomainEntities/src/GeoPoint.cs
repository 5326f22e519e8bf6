/*
 * A latitude and longitude pair. ToString joins them as "Lat;Long" using the current culture's
 * number format.
 */
namespace Dorvira.DomainEntities
{
   public class GeoPoint
   {
      public GeoPoint() { }

      public GeoPoint(double lat, double lng)
      {
         Lat = lat;
         Long = lng;
      }
      public double Long { get; set; }
      public double Lat { get; set; }

      public override string ToString()
      {
         return string.Format("{0};{1}", Lat, Long);
      }
   }
}
