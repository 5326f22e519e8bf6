/*
 * One message of an error body, under the JSON keys "key" and "message".
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class ErrorMessage
    {
        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
