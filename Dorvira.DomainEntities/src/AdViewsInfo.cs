/*
 * Holds an ad's total view count and today's count.
 */
namespace Dorvira.DomainEntities
{
   public class AdViewsInfo
   {
      public int Total { get; set; }
      public int Today { get; set; }
   }
}
