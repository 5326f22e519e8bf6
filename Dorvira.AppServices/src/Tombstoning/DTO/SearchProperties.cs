/*
 * Records which search modes apply. Price search is a single flag, while geo and metro search each
 * hold a list of parameter-and-value cases with their own bool.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dorvira.AppServices.Tombstoning.DTO
{
    [DataContract]
    public class SearchProperties
    {
        [DataMember]
        public bool AllowSearchByPrice { get; set; }

        [DataMember]
        public List<PropertyCaseContainer<bool>> AllowSearchByGeo { get; set; }

        [DataMember]
        public List<PropertyCaseContainer<bool>> AllowSearchByMetro { get; set; }
    }
}
