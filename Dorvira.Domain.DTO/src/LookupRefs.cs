using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    /// <summary>
    /// Lookup tables keyed by integer id. Each starts empty, and the mapper copies the key into the value's Id.
    /// </summary>
    [JsonObject]
    public class LookupRefs
    {
        [JsonProperty(PropertyName = "categories")]
        public Dictionary<int, Category> Categories { get; set; } = new Dictionary<int, Category>();

        [JsonProperty(PropertyName = "locations")]
        public Dictionary<int, LocationRef> Locations { get; set; } = new Dictionary<int, LocationRef>();

        [JsonProperty(PropertyName = "metro")]
        public Dictionary<int, Metro> Metro { get; set; } = new Dictionary<int, Metro>();
    }
}
