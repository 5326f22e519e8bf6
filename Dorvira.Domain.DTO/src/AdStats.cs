using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class AdStats
    {
        /// <summary>
        /// Required: ToAdDetails reads Stats.Views without a null check.
        /// </summary>
        [JsonProperty(PropertyName = "views")]
        public AdViewsInfo Views { get; set; }
    }
}
