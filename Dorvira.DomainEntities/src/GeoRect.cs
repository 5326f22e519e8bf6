/*
 * Rectangle given by its north-west and south-east corners.
 */
namespace Dorvira.DomainEntities
{
   public class GeoRect
   {
      public GeoPoint NortWest { get; set; }
      public GeoPoint SouthEast { get; set; }
   }
}
