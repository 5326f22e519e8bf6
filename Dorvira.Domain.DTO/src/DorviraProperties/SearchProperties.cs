using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO.DorviraProperties
{
    /// <summary>
    /// Geo and metro search cases; both lists start empty when the reply leaves them out.
    /// </summary>
    [JsonObject]
    public class SearchProperties
    {
        [JsonProperty(PropertyName = "allowSearchByPrice")]
        public bool AllowSearchByPrice { get; set; }

        [JsonProperty(PropertyName = "allowSearchByGeo")]
        public List<PropertyCaseContainer<bool>> AllowSearchByGeo { get; set; } = new List<PropertyCaseContainer<bool>>();

        [JsonProperty(PropertyName = "allowSearchByMetro")]
        public List<PropertyCaseContainer<bool>> AllowSearchByMetro { get; set; } = new List<PropertyCaseContainer<bool>>();
    }
}
