/*
 * Base reply with a single Success flag.
 */
namespace Dorvira.DomainEntities
{
   public class SuccessResponseBase
   {
      public bool Success { get; set; }
   }
}
