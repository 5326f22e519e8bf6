/*
 * One entry of an ad's parameter map: a parameter id and its value as text.
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class ParameterValueInfo
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
    }
}
