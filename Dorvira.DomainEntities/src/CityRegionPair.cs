/*
 * Pairs a city with its region.
 */
namespace Dorvira.DomainEntities
{
   public class CityRegionPair
   {
      public CityOrRegion City { get; set; }
      public CityOrRegion Region { get; set; }
   }
}
