using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class CityOrRegion
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Names by language; the name shown is read from key "1", which must be present.
        /// </summary>
        [JsonProperty(PropertyName = "names")]
        public IDictionary<string, string> Names { get; set; }

        [JsonProperty(PropertyName = "hasChildren")]
        public bool HasChildren { get; set; }

        [JsonProperty(PropertyName = "hasMetro")]
        public bool? HasMetro { get; set; }

        [JsonProperty(PropertyName = "coordinates")]
        public GeoPoint Coordinates { get; set; }
    }
}
