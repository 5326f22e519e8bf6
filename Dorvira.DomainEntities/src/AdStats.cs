/*
 * Wraps the view counts of one ad.
 */
namespace Dorvira.DomainEntities
{
   public class AdStats
   {
      public AdViewsInfo Views { get; set; }
   }
}
