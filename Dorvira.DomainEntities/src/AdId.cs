/*
 * Holds a single ad's string identifier on its own.
 */
namespace Dorvira.DomainEntities
{
   public class AdId
   {
      public string Id { get; set; }
   }
}
