using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO.Parameters
{
    [JsonObject]
    public class CategoryParameterValue
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Parameters that apply once this value is chosen; null when there are none.
        /// </summary>
        [JsonProperty(PropertyName = "parameters")]
        public List<CategoryParameter> Parameters { get; set; }
    }
}
