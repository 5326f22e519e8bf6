using Newtonsoft.Json;

namespace Dorvira.Domain.DTO.DorviraProperties
{
    [JsonObject]
    public abstract class PropertyCaseContainerBase
    {
        /// <summary>
        /// Null for the default case, used when no parameter-specific case applies.
        /// </summary>
        [JsonProperty(PropertyName = "parameterId")]
        public string ParameterId { get; set; }

        [JsonProperty(PropertyName = "valueId")]
        public string ValueId { get; set; }
    }
}
