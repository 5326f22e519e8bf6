/*
 * Json.NET model of an ad's view counts, one for today and one in total, both as plain ints.
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class AdViewsInfo
    {
        [JsonProperty(PropertyName = "today")]
        public int Today { get; set; }

        [JsonProperty(PropertyName = "total")]
        public int Total { get; set; }
    }
}
