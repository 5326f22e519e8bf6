/*
 * Reads one category parameter from JSON; since each value may carry nested parameters, one reply
 * can hold a whole parameter tree.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO.Parameters
{
    [JsonObject]
    public class CategoryParameter
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// A CategoryParameterType name, case ignored; another name makes the whole reply unreadable.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        /// <summary>
        /// Null when the reply leaves isRequired out.
        /// </summary>
        [JsonProperty(PropertyName = "isRequired")]
        public bool? IsRequired { get; set; }

        /// <summary>
        /// The choices offered; each may hold the further parameters that apply once it is picked.
        /// </summary>
        [JsonProperty(PropertyName = "values")]
        public List<CategoryParameterValue> Values { get; set; }
    }
}
