/*
 * Json.NET body holding only an ad's id string under the key "id".
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class AdId
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
    }
}
