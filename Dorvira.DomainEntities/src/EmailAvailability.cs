/*
 * Holds one flag that says whether an email address is available.
 */
namespace Dorvira.DomainEntities
{
   public class EmailAvailability
   {
      public bool IsAvailable { get; set; }
   }
}
