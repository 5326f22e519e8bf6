/*
 * Bundles a category's search settings with its new-ad settings.
 */
namespace Dorvira.DomainEntities.AdProperties
{
   public class CategoryProperties
   {
      public SearchProperties SearchProperties { get; set; }
      public NewAdProperties NewAdProperties { get; set; }
   }
}
