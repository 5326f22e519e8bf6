using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class ErrorBase
    {
        /// <summary>
        /// Must not be null in an error body.
        /// </summary>
        [JsonProperty(PropertyName = "error")]
        public Error Error { get; set; }
    }
}
