/*
 * Generic lookup contract that returns a T for a string id.
 */
namespace Dorvira.DomainEntities.AdProperties
{
   public interface IResolver<T>
   {
      T GetForId(string id);
   }
}
