using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class EmailAvailability
    {
        /// <summary>
        /// True when no account uses the e-mail yet, so it may be used for a new ad.
        /// </summary>
        [JsonProperty(PropertyName = "isAvailable")]
        public bool IsAvailable { get; set; }
    }
}
