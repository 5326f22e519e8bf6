/*
 * Error reply: a code, a message, and lists of detailed messages grouped by key.
 */
using System.Collections.Generic;

namespace Dorvira.DomainEntities
{
   public class Error
   {
      public string Code { get; set; }
      public string Message { get; set; }
      public IDictionary<string,ErrorMessageCollection> Messages { get; set; }
   }
}
