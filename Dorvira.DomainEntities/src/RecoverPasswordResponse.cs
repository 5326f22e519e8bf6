/*
 * Password-recovery reply; adds nothing to the inherited Success flag.
 */
namespace Dorvira.DomainEntities
{
   public class RecoverPasswordResponse:SuccessResponseBase
   {
   }
}
