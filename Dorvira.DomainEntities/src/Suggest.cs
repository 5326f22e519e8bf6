/*
 * Holds a query and its list of suggested strings.
 */
using System.Collections.Generic;

namespace Dorvira.DomainEntities
{
   public class Suggest
   {
      public string Query { get; set; }
      public List<string> Result { get; set; }
   }
}
