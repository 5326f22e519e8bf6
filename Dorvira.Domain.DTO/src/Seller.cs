/*
 * Json.NET model of an ad's seller with an id, a name, a title and a postfix, all plain strings
 * bound to camelCase JSON keys.
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class Seller
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "postfix")]
        public string Postfix { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
    }
}
