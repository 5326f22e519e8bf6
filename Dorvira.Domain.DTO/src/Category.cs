/*
 * Json.NET model of one category in a tree linked by ParentId, together with its search and new-ad
 * property settings. As an IIdentity, it can be handled through its Id alone.
 */
using Newtonsoft.Json;

namespace Dorvira.Domain.DTO
{
    [JsonObject]
    public class Category : IIdentity
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Null or empty for a root category.
        /// </summary>
        [JsonProperty(PropertyName = "parentId")]
        public string ParentId { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "properties")]
        public CategoryProperties Properties { get; set; }
    }
}
