/*
 * Pairs a replacement price title with a postfix string.
 */
namespace Dorvira.DomainEntities.AdProperties
{
   public class PriceOverride
   {
      public string Title { get; set; }
      public string Postfix { get; set; }
   }
}
