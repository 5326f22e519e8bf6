/*
 * One error text tied to a key.
 */
namespace Dorvira.DomainEntities
{
   public class ErrorMessage
   {
      public string Key { get; set; }
      public string Message { get; set; }
   }
}
