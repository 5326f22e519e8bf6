using Dorvira.Domain.DTO.DorviraProperties;

namespace Dorvira.DomainEntities.AdProperties
{
   /// <summary>
   /// Geo and metro search permissions depend on the parameter case.
   /// </summary>
   public class SearchProperties
   {
      public bool AllowSearchByPrice { get; set; }
      public PropertyCaseContainerCollection<PropertyCaseContainer<bool>> AllowSearchByGeo { get; set; }
      public PropertyCaseContainerCollection<PropertyCaseContainer<bool>> AllowSearchByMetro { get; set; }
   }
}
