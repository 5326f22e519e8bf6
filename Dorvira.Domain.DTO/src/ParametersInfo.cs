using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class ParametersInfo
    {
        [JsonProperty(PropertyName = "summary")]
        public string Summary { get; set; }

        /// <summary>
        /// Must not be null when the parameters object is sent.
        /// </summary>
        [JsonProperty(PropertyName = "map")]
        public List<ParameterValueInfo> Map { get; set; }
    }
}
