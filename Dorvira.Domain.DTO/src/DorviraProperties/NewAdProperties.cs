/*
 * Reads a category's new-ad rules from JSON: whether the title may be edited, the price options by
 * case, and the photo limit.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO.DorviraProperties
{
    [JsonObject]
    public class NewAdProperties
    {
        /// <summary>
        /// A reply without isTitleEditable leaves this false.
        /// </summary>
        [JsonProperty(PropertyName = "isTitleEditable")]
        public bool IsTitleEditable { get; set; }

        [JsonProperty(PropertyName = "price")]
        public List<PropertyCaseContainer<PriceOptions>> Price { get; set; }

        /// <summary>
        /// Null when the category sets no photo limit.
        /// </summary>
        [JsonProperty(PropertyName = "maxNumberOfPhotos")]
        public int? MaxNumberOfPhotos { get; set; }
    }
}
