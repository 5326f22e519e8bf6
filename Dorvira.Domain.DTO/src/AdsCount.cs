/*
 * Json.NET body holding a single ad count under the key "count".
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class AdsCount
    {
        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }
    }
}
