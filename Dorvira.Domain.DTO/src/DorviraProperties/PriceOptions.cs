/*
 * Json.NET model of price display text, made of a title and a postfix string.
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO.DorviraProperties
{
    [JsonObject]
    public class PriceOptions
    {
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "postfix")]
        public string Postfix { get; set; }
    }
}
