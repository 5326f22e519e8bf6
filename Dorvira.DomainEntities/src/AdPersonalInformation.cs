/*
 * Groups the email, name and password sent with a new ad.
 */
namespace Dorvira.DomainEntities
{
   public class AdPersonalInformation
   {
      public string Email { get; set; }
      public string Name { get; set; }
      public string Password { get; set; }
   }
}
