/*
 * Turns a parameter set into one semicolon-separated string, skipping parameters that report
 * themselves empty, with each parameter's text coming from SerializeParameter.
 */
using System.Collections.Generic;
using System.Linq;
using Dorvira.AppServices.DataModels.Parameters;

namespace Dorvira.AppServices.Tombstoning 
{
  public class ParameterEditDataModelSerializer
  {
    public string Serialize(IEnumerable<ParameterEditDataModelBase> parameters)
    {
      // No parameters, or only empty ones, yield an empty string.
      return string.Join(";",
        from p in parameters
          where !p.IsEmpty()
          select SerializeParameter(p));
    }

    public string SerializeParameter(ParameterEditDataModelBase pe)
    {
      return string.Empty;
    }

    public void Deserialize(string s, IEnumerable<ParameterEditDataModelBase> parameters)
    {
    }
  }
}
