/*
 * Metro station with an id, a name and coordinates.
 */
namespace Dorvira.DomainEntities
{
   public class MetroInfo
   {
      public string Id { get; set; }
      public string Name { get; set; }
      public GeoPoint Coordinates { get; set; }
   }
}
