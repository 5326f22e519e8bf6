/*
 * Named list of ErrorMessage; the second constructor copies the given sequence into the list.
 */
using System.Collections.Generic;

namespace Dorvira.DomainEntities
{
   public class ErrorMessageCollection:List<ErrorMessage>
   {
      public ErrorMessageCollection() {}

      public ErrorMessageCollection(IEnumerable<ErrorMessage> enumerable) 
         : base(enumerable)
      {}
   }
}
