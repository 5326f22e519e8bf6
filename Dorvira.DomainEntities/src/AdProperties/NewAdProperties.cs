/*
 * Per-category settings for posting an ad: title editability, price options chosen per parameter
 * value, and an optional photo limit.
 */
using Dorvira.Domain.DTO.DorviraProperties;

namespace Dorvira.DomainEntities.AdProperties
{
   public class NewAdProperties
   {
      public bool IsTitleEditable { get; set; }
      public PropertyCaseContainerCollection<PropertyCaseContainer<PriceOptions>> Price { get; set; }
      public int? MaxNumberOfPhotos { get; set; }
   }
}
