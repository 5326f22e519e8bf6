/*
 * Json.NET model of an ad's image count and its main ImagePack, under the keys "count" and
 * "mainPack".
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class AdImageCollection
    {
        [JsonProperty(PropertyName = "count")]
        public int Count { get; set; }

        [JsonProperty(PropertyName = "mainPack")]
        public ImagePack MainPack { get; set; }
    }
}
