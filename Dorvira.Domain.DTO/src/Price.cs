/*
 * Json.NET model of an ad's price as three strings: a title, a metric and a value, which is kept
 * as text rather than a number.
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class Price
    {
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "metric")]
        public string Metric { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
    }
}
