/*
 * Base reply that holds a single boolean under the key "success".
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class SuccessResponseBase
    {
        [JsonProperty(PropertyName = "success")]
        public bool Success { get; set; }
    }
}
