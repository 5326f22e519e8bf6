/*
 * Adds a typed Value to the parameter and value ids of one property case.
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO.DorviraProperties
{
    [JsonObject]
    public class PropertyCaseContainer<T> : PropertyCaseContainerBase
    {
        [JsonProperty(PropertyName = "value")]
        public T Value { get; set; }
    }
}
