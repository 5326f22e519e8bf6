/*
 * Carries one chosen parameter value: the parameter id, a value id or free text, and a
 * description. DataContractSerializer writes only these three DataMember properties.
 */
using System.Runtime.Serialization;

namespace Dorvira.DomainEntities.Parameters
{
   [DataContract]
   public class ParameterValueInfo
   {
       public ParameterValueInfo() { }

       public ParameterValueInfo(string id, string value, string description)
       {
           ParameterId = id;
           ParameterValueIdOrText = value;
           Description = description;
       }
      [DataMember]
      public string ParameterId { get; set; }

      [DataMember]
      public string ParameterValueIdOrText { get; set; }
      [DataMember]
      public string Description { get; set; }
   }
}
