/*
 * An ad's parameter values as a list, plus a summary string.
 */
using System.Collections.Generic;

namespace Dorvira.DomainEntities.Parameters
{
   public class ParametersInfo
   {
      public List<ParameterValueInfo> Map { get; set; }
      public string Summary { get; set; }
   }
}
